namespace Melnotro.Edp.Interfaces.WorkspaceManager
{
    /// <summary>
    /// Method for component matching
    /// </summary>
    public enum TComponentMappingMethod : byte
    {
	    /// <summary>
	    /// Components are mapped by designators
	    /// </summary>
		eMapByDesignator = 0,
	    /// <summary>
	    /// Components are mapped by uniqueId
	    /// </summary>
		eMapByUniqueId = 1,
	    /// <summary>
	    /// Components are mapped by Any
	    /// </summary>
		eMapByAny = 2
	}
}
