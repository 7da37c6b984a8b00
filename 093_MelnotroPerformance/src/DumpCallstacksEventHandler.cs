namespace Melnotro.Performance;

/// <summary>
/// Handler of the dump callstacks event.
/// </summary>
/// <param name="sender">The event source.</param>
/// <param name="e">The event arguments.</param>
public delegate void DumpCallstacksEventHandler(object sender, DumpCallstacksEventEventArgs e);
