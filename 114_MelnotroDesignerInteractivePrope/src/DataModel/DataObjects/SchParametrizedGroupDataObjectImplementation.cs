/*
 * Presents a schematic parametrized group as an observable collection of parameter wrappers and
 * routes edits back to the group. The Parameters collection is filled lazily on first read and
 * rebuilt by ReloadParameters after adds and removes. Each change to the group runs inside
 * dataObject.InvokeDomainMethod. Three replaceable delegates decide how parameters are listed,
 * created and removed; they default to calls on the group itself. Wrappers come from an
 * ISchParameterWrapperBuilder, which defaults to SchParameterWrapperBuilder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;

#nullable enable

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects
{
    public sealed class SchParametrizedGroupDataObjectImplementation : ISchParametrizedGroupDataObject
    {
        private readonly SchGraphicalObjectDataObject dataObject;
        private readonly Rt_Schematic.ISch_ParametrizedGroup parametrizedGroup;
        private readonly SchParameterWrapperCollection parameters;
        private readonly Func<Rt_Schematic.ISch_Parameter, bool> isSupportedParameter;
        private readonly ISchParameterWrapperBuilder schParameterWrapperBuilder;

        public delegate IEnumerable<Rt_Schematic.ISch_Parameter> GetParametersDelegate(bool includeExceptionParameters = false);
        public delegate void RemoveParameterDelegate(Rt_Schematic.ISch_Parameter schParameter);
        public delegate Rt_Schematic.ISch_Parameter CreateParameterDelegate(string name, string value);

        public SchParameterWrapperCollection Parameters
        {
            get
            {
                // An empty collection triggers a reload on every read, so a group with no
                // supported parameters queries the group again each time.
                if (!parameters.Any())
                {
                    ReloadParameters();
                }

                return parameters;
            }
        }
        /// <summary>
        /// This implementation never exposes rules.
        /// </summary>
        public SchParameterWrapperCollection? Rules { get => null; }

        /// <summary>
        /// Setters are public so callers can replace these three defaults before use.
        /// ReloadParameters, ExistsParameterName, AddParameter and RemoveWrapper go through them;
        /// AddParameterCopy and UpdateParameter work on the group directly.
        /// </summary>
        public GetParametersDelegate GetParameters { private get; set; }
        public RemoveParameterDelegate RemoveParameterImpl { private get; set; }
        public CreateParameterDelegate CreateParameterImpl { private get; set; }

        public SchParametrizedGroupDataObjectImplementation(
            SchGraphicalObjectDataObject dataObject, 
            Rt_Schematic.ISch_ParametrizedGroup parametrizedGroup,
            Func<Rt_Schematic.ISch_Parameter, bool> isSupportedParameter,
            ISchParameterWrapperBuilder? schParameterWrapperBuilder = null)
        {
            this.dataObject = dataObject;
            this.parametrizedGroup = parametrizedGroup;
            this.isSupportedParameter = isSupportedParameter;
            this.schParameterWrapperBuilder = schParameterWrapperBuilder ?? new SchParameterWrapperBuilder();

            parameters = new SchParameterWrapperCollection(new[] { dataObject });

            // The flag passes straight through to SchHelper.GetAllParameters; ReloadParameters
            // asks for false and ExistsParameterName for true.
            GetParameters = (includeExceptionParameters) => SchHelper.GetAllParameters(this.parametrizedGroup, includeExceptionParameters);

            RemoveParameterImpl = (SchParam) =>
            {
                parametrizedGroup.Remove_Parameter(SchParam);
            };
            CreateParameterImpl = (name, value) =>
            {
                // A failed add yields null, which AddParameter passes on to the wrapper builder.
                if (!parametrizedGroup.Add_Parameter(name, value, out var newParam))
                {
                    return null;
                }
                else
                {
                    return newParam;
                }
            };
        }
        /// <summary>
        /// Reconciles the collection against the group rather than clearing it, so wrappers already
        /// bound elsewhere are kept. The counter i counts supported parameters only, so a new
        /// wrapper lands at its position among them. Example: supported parameters A, B, C with the
        /// collection holding [B] give A inserted at 0, then B found and refreshed, then C inserted
        /// at 2, which yields [A, B, C]. Entries missing from newItems are dropped at the end.
        /// </summary>
        public void ReloadParameters()
        {
            var newItems = new HashSet<SchParameterWrapper>();
            var i = 0;

            foreach (var parameter in GetParameters(includeExceptionParameters: false))
            {
                if (isSupportedParameter(parameter))
                {
                    var wrapperToInsert = WrapSchParameter(parameter);

                    newItems.Add(wrapperToInsert);

                    var targetIndex = parameters.IndexOf(wrapperToInsert);
                    if (targetIndex == -1)
                    {
                        parameters.Insert(i, wrapperToInsert);
                    }
                    else
                    {
                        ((SchParameterWrapper)parameters[targetIndex]).IsReadOnly = wrapperToInsert.IsReadOnly;
                        // The existing wrapper stays in place, so it takes the freshly computed
                        // read-only flag and raises change notifications.
                        parameters[targetIndex].NotifyPropertiesChanged();
                    }

                    ++i;
                }
                else
                {
                    // No wrapper keeps an unsupported parameter, so its COM reference is released
                    // at once.
                    ComObjectReleaser.ReleaseComObject(parameter);
                }
            }


            // ToArray takes a snapshot first, because removing items while Except still enumerates
            // the same collection would change it mid-enumeration.
            foreach (var item in parameters.Except(newItems).ToArray())
            {
                parameters.Remove(item);
            }
        }
        private SchParameterWrapper? WrapSchParameter(Rt_Schematic.ISch_Parameter parameter)
        {
            return schParameterWrapperBuilder.CreateWrapper(parameter, dataObject as IWrapperGroupEditDataObject<SchParameterWrapper>);
        }

        /// <summary>
        /// The result is a new wrapper built from the created parameter, not the instance that
        /// ReloadParameters inserted into Parameters. When creation fails, the default builders
        /// return null for the null parameter.
        /// </summary>
        public SchParameterWrapper? AddParameter(string name, string value)
        {
            if (parametrizedGroup is null)
            {
                return null;
            }

            Rt_Schematic.ISch_Parameter? param = null;
            void operation()
            {
                param = CreateParameterImpl(name, value);
            }

            dataObject.InvokeDomainMethod(operation);
            ReloadParameters();

            return WrapSchParameter(param);
        }

        /// <summary>
        /// Creates a new parameter on this group that copies the source's name, value and
        /// description. Unlike AddParameter, it does not reload Parameters. It returns null when
        /// the source does not wrap an ISch_Parameter.
        /// </summary>
        public SchParameterWrapper? AddParameterCopy(SchParameterWrapper? parameter)
        {
            if (parameter?.WrappedObject is not Rt_Schematic.ISch_Parameter schParam)
            {
                return null;
            }

            Rt_Schematic.ISch_Parameter? newParam = null;
            void operation()
            {
                if (!parametrizedGroup.Add_Parameter(parameter.Name, parameter.Value, out newParam))
                {
                    return;
                }

                string description = schParam.GetState_Description() ?? null;
                // The description is copied only when the source has one.
                if (description != null)
                {
                    newParam.SetState_Description(description);
                }
            }

            dataObject.InvokeDomainMethod(operation);

            return WrapSchParameter(newParam);
        }

        /// <summary>
        /// Opens the user edit for the wrapped object and reports whether it was accepted. It gives
        /// false when the object is not an IBasicContainer.
        /// </summary>
        public bool EditParameter(SchParameterWrapper parameter)
        {
            var schBasicContainer = parameter.WrappedObject as SCHInterfaces.IBasicContainer;

            return schBasicContainer?.Import_FromUser() ?? false;
        }

        /// <summary>
        /// Checks exception parameters too, but matches only those typed ParameterType.Parameter,
        /// with the name compared ignoring case. Every visited parameter is released as soon as it
        /// is checked, the match included.
        /// </summary>
        public bool ExistsParameterName(string parameterName)
        {
            var parameters = GetParameters(includeExceptionParameters: true);

            foreach (var parameter in parameters)
            {
                using (new ComObjectReleaser(parameter))
                {
                    if (SchParameterHelper.GetParameterType(parameter) == ParameterType.Parameter && 
                        string.Equals(parameter.GetState_Name(), parameterName, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Removal runs through RemoveParameterImpl inside the domain method, and the reload that
        /// follows drops the stale wrapper from Parameters.
        /// </summary>
        public void RemoveWrapper(SchParameterWrapper parameter)
        {
            var schParam = parameter.WrappedObject as Rt_Schematic.ISch_Parameter;
            void operation()
            {
                RemoveParameterImpl(schParam);
            }

            dataObject.InvokeDomainMethod(operation);
            ReloadParameters();
        }

        /// <summary>
        /// Copies name, text and description from source to destination, but not the value that
        /// AddParameterCopy reads. It does nothing when either side does not wrap an
        /// ISch_Parameter, and it does not reload Parameters.
        /// </summary>
        public void UpdateParameter(SchParameterWrapper source, SchParameterWrapper destination)
        {
            if (destination.WrappedObject is not Rt_Schematic.ISch_Parameter destinationParam ||
                source.WrappedObject is not Rt_Schematic.ISch_Parameter sourceParam)
            {
                return;
            }

            void operation()
            {
                destinationParam.SetState_Name(sourceParam.GetState_Name());
                destinationParam.SetState_Text(sourceParam.GetState_Text());
                destinationParam.SetState_Description(sourceParam.GetState_Description());
            }

            dataObject.InvokeDomainMethod(operation);
        }
    }
}
