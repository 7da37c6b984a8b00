/*
 * Extends the shared environment with the schematic server, fetched once in the constructor, which
 * throws when the client has no SCH server.
 */
using System;
using RT_ClientServerInterface;
using Melnotro.Comparison.Helpers;

namespace Melnotro.Comparison.Sch
{
	internal class SchEnvironment : Contracts.Environment
	{
		public SchEnvironment(Contracts.Environment environment) :
			this(environment.Client, environment.Logger)
		{
		}

		public SchEnvironment(IClient client, RT_LoggerInterfaces.ILogger logger) : base(client, logger)
		{
			SchServer = Helper.GetSchServer(client);
		}

		public Rt_Schematic.ISch_ServerInterface SchServer { get; }
	}
}
