using Melnotro.Sch.Base.Collections;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Core.Debug;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Verification;
using Melnotro.Sch.Data.Project;

namespace Melnotro.Sch.Core.Editor
{
}
