using Melnotro.Sch.Base.Collections;
using Melnotro.Sch.Base.Logging;
using Melnotro.Sch.Core.Debug.NLog;
using Melnotro.Sch.DataModel.Interfaces;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.IO;
using Melnotro.Sch.Layer2Base.Design;
using NLog;

namespace Melnotro.Sch.Core.SheetsCache
{
}
