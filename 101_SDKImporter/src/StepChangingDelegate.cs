/*
 * Defines a public callback taking a sender and StepChangingEventArgs for step changes.
 */
namespace SDKImporter
{
    public delegate void StepChangingDelegate(object sender, StepChangingEventArgs e);
}
