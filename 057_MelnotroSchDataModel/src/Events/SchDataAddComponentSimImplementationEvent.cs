/*
 * Carries the data for adding a simulation implementation to a schematic component: the component
 * plus six strings for the simulation type, model, file, pins, netlist and defaults. The
 * constructor stores every argument as given, with no check for null or empty strings, and each
 * getter returns its stored value. No setters exist, so the contents are fixed once the event is
 * built.
 */
using Melnotro.Sch.DataModel.Events.Interfaces;
using Melnotro.Sch.Interfaces.Objects;

namespace Melnotro.Sch.DataModel.Events;
public class SchDataAddComponentSimImplementationEvent : SchDataEvent, ISchDataAddComponentSimImplementationEvent
{
    public SchDataAddComponentSimImplementationEvent(ISchDataComponent component, string simulationType,
        string simulationModel, string simulationFile, string simulationPins, string simulationNetlist,
        string simulationDefaults)
    {
        // Arguments arrive in constructor order but the fields are declared alphabetically, so
        // match them by name, not position, when adding one.
        this.component = component;
        this.simulationType = simulationType;
        this.simulationModel = simulationModel;
        this.simulationFile = simulationFile;
        this.simulationPins = simulationPins;
        this.simulationNetlist = simulationNetlist;
        this.simulationDefaults = simulationDefaults;
    }

    public ISchDataComponent GetComponent()
    {
        return component;
    }

    public string GetSimulationDefaults()
    {
        return simulationDefaults;
    }

    public string GetSimulationFile()
    {
        return simulationFile;
    }

    public string GetSimulationModel()
    {
        return simulationModel;
    }

    public string GetSimulationNetlist()
    {
        return simulationNetlist;
    }

    public string GetSimulationPins()
    {
        return simulationPins;
    }

    public string GetSimulationType()
    {
        return simulationType;
    }

    private ISchDataComponent component;
    private string simulationDefaults;
    private string simulationFile;
    private string simulationModel;
    private string simulationNetlist;
    private string simulationPins;
    private string simulationType;
}
