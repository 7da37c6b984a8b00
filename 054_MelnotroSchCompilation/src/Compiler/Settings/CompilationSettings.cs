/*
 * Holds compilation settings copied once from global settings: multi-part naming, device sheet
 * folders, and one grid list per unit system. The public constructor fills one array slot per
 * TUnitSystem name, casting each index from zero upward to the enum, and GetGrids reads a slot
 * back with the same cast.
 */
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using System;
using System.Collections.Generic;

namespace Melnotro.Sch.Compilation.Compiler.Settings
{
	public class CompilationSettings : ICompilationSettings
	{
		private readonly MultiPartNaming multiPartNaming;
		private readonly IReadOnlyList<SheetFolderInfo> deviceSheetsFolders;
		private readonly IReadOnlyList<Grid>[] grids;

		public CompilationSettings( IGlobalSettings globalSettings )
		{
			multiPartNaming = globalSettings.GetMultiPartNaming();
			deviceSheetsFolders = globalSettings.DeviceSheetsFolders;
			grids = new IReadOnlyList<Grid>[ Enum.GetNames( typeof( Rt_Schematic.TUnitSystem ) ).Length ];
			for ( int i = 0; i < grids.Length; i++ )
			{
				grids[ i ] = globalSettings.GetGrids( ( Rt_Schematic.TUnitSystem ) i );
			}
		}

		/// <summary>
		/// Defaults used by CreateDefault when no global settings are given. There are two grid
		/// lists of three enabled grids each, and the sizes in the second list are rounded to whole
		/// numbers.
		/// </summary>
		private CompilationSettings()
		{
			multiPartNaming = MultiPartNaming.LetterFirstThenNumber;
			deviceSheetsFolders = new List<SheetFolderInfo>();
			grids = new IReadOnlyList<Grid>[ 2 ]
			{
				new List<Grid>
				{
					new Grid
					{
						On = true,
						Size = 100000
					},
					new Grid
					{
						On = true,
						Size = 500000
					},
					new Grid
					{
						On = true,
						Size = 1000000
					}
				},
				new List<Grid>
				{
					new Grid
					{
						On = true,
						Size = ( int ) (393700.7874015748d).RoundStd()
					},
					new Grid
					{
						On = true,
						Size = ( int ) (984251.968503937d).RoundStd()
					},
					new Grid
					{
						On = true,
						Size = ( int ) (1968503.937007874d).RoundStd()
					}
				}
			};
		}

		public static CompilationSettings CreateDefault() => new CompilationSettings();

		public MultiPartNaming GetMultiPartNaming() => multiPartNaming;

		public IReadOnlyList<SheetFolderInfo> GetDeviceSheetsFolders() => deviceSheetsFolders;

		/// <summary>
		/// Reads the slot with the same int cast the constructor used to fill it.
		/// </summary>
		public IReadOnlyList<Grid> GetGrids( Rt_Schematic.TUnitSystem unitSystem ) => grids[ ( int ) unitSystem ];
	}
}
