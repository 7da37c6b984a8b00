/*
 * Runs each registered migration, in list order, on a sheet whose stored minor version is at or
 * below that migration's target. Only MigrationMinorV2 is registered.
 */
using System.Collections.Generic;
using Melnotro.Sch.DataModel.Objects;

namespace Melnotro.Sch.DataModel.Migration
{
	public static class SchSheetModelMigration
	{
		private static readonly List<IMigration> Processes;

		static SchSheetModelMigration()
		{
			Processes = new List<IMigration>();
			Processes.Add(new MigrationMinorV2());
		}

		public static void Fix(SchDataSheet sheet)
		{
			foreach (var process in Processes)
			{
				// A sheet already at version 2 still gets the V2 pass, so its fixes must be
				// harmless to repeat.
				if (process.ExpectedModelMinorVersion >= sheet.GetMinorVersion())
				{
					process.Process(sheet);
				}
			}
		}
	}
}
