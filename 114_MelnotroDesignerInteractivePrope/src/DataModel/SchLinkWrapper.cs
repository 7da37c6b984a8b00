/*
 * Presents one hyperlink of a component as an editable row with a name, an address and a favorite
 * flag. A row built from the two link parameters reads them live. It writes each edit through the
 * owner's InvokeDomainMethod, or straight to the parameter when there is no owner. A row built
 * from a name alone keeps Name and Link in its own fields and only raises changes. GetLinkNumber
 * splits a parameter name into its number and whether it is the URL half, and equality follows the
 * URL parameter.
 */
using System;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// One row of a component's links grid: a name and the address it points at. On the component
    /// a link is the pair of parameters ComponentLink{N}Description and ComponentLink{N}URL; every
    /// edit is written to them in the component's transaction. A wrapper made from a name alone is
    /// the new row the grid fills before the link is added.
    /// </summary>
    public class SchLinkWrapper : BaseWrapper, IIsFavoriteInfo
    {
        /// <summary>
        /// A link parameter's name is this prefix, then a number, then one of the two suffixes
        /// below; GetLinkNumber matches prefix and suffix ignoring case.
        /// </summary>
        public const string ParameterPrefix = "ComponentLink";
        public const string DescriptionSuffix = "Description";
        public const string UrlSuffix = "URL";

        private readonly BaseDataObject owner;
        /// <summary>
        /// Name and address of a new row. Once parameters are wrapped, the getters read the
        /// parameters instead, and these fields are only written.
        /// </summary>
        private string name;
        private string link;
        private bool isFavorite;

        public event EventHandler IsFavoriteChanged;

        public SchLinkWrapper(string name)
            : base(name)
        {
            this.name = name;
        }

        public SchLinkWrapper(ISch_Parameter descriptionParameter, ISch_Parameter urlParameter, BaseDataObject owner)
            : base(urlParameter)
        {
            DescriptionParameter = descriptionParameter;
            UrlParameter = urlParameter;
            this.owner = owner;
        }

        public ISch_Parameter DescriptionParameter { get; }

        public ISch_Parameter UrlParameter { get; }

        public string Name
        {
            get => DescriptionParameter?.GetState_Text() ?? name;
            set
            {
                name = value;
                Edit(() => DescriptionParameter?.SetState_Text(value), nameof(Name));
            }
        }

        public string Link
        {
            get => UrlParameter?.GetState_Text() ?? link;
            set
            {
                link = value;
                Edit(() => UrlParameter?.SetState_Text(value), nameof(Link));
            }
        }

        public bool IsFavorite
        {
            get => isFavorite;
            set
            {
                // Setting the same value again raises no IsFavoriteChanged.
                if (isFavorite == value)
                {
                    return;
                }

                isFavorite = value;
                IsFavoriteChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The N of a link parameter's name ComponentLink{N}Description or ComponentLink{N}URL; null for any other name.</summary>
        public static int? GetLinkNumber(string parameterName, out bool isUrl)
        {
            isUrl = false;
            if (parameterName == null || !parameterName.StartsWith(ParameterPrefix, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            string rest = parameterName.Substring(ParameterPrefix.Length);
            // URL is tested before Description. Example: ComponentLink3URL leaves rest 3URL,
            // suffix URL, number 3 and isUrl true. ComponentLinkURL leaves an empty number part,
            // so TryParse fails and the result is null.
            string suffix = rest.EndsWith(UrlSuffix, StringComparison.OrdinalIgnoreCase) ? UrlSuffix
                : rest.EndsWith(DescriptionSuffix, StringComparison.OrdinalIgnoreCase) ? DescriptionSuffix
                : null;
            if (suffix == null || !int.TryParse(rest.Substring(0, rest.Length - suffix.Length), out int number))
            {
                return null;
            }

            isUrl = suffix == UrlSuffix;
            return number;
        }

        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(Name));
            NotifyPropertyChanged(nameof(Link));
        }

        private void Edit(Action setter, string propertyName)
        {
            // A row without a URL parameter is a new row: the value stays in its field, nothing is
            // written to the host, and only the change is raised.
            if (UrlParameter == null)
            {
                NotifyPropertyChanged(propertyName);
                return;
            }

            if (owner != null)
            {
                owner.InvokeDomainMethod(setter);
            }
            else
            {
                setter();
            }

            NotifyPropertyChanged(propertyName, true);
        }

        /// <summary>
        /// Rows over parameters are equal when they wrap the same URL parameter, and new rows are
        /// equal only to themselves; this matches GetHashCode below.
        /// </summary>
        public override bool Equals(object obj) => obj is SchLinkWrapper other && (UrlParameter != null ? Equals(other.UrlParameter, UrlParameter) : ReferenceEquals(this, other));

        public override int GetHashCode() => UrlParameter?.GetHashCode() ?? base.GetHashCode();

        public override string ToString() => Name;
    }
}
