/*
 * Orders or diffs BOM components by a list of named parameters, each with its own sort direction.
 * Compare settles reference equality and null arguments first, then CompareByParameters walks the
 * list, and the first parameter that differs decides the sign. When a difference list is supplied,
 * the walk goes on past that point and records every differing pair. A second list, allParameters,
 * breaks ties when the first list finds no difference. Static factories and two lazily created
 * shared instances cover the Designator/Comment/Footprint order and the designator-only order.
 */
namespace Melnotro.BOM.Schema
{
    using Melnotro.BOM;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using Comparer = System.Collections.Generic.IComparer<IBomComponent>;
    using SortingParameter = System.Tuple<string, System.ComponentModel.ListSortDirection>;

    internal sealed class BomComponentComparer : Comparer
    {
        public BomComponentComparer(IEnumerable<SortingParameter> compareParameters, IEnumerable<SortingParameter> allParameters = null, bool ignoreNullAndEmptyStr = false)
        {
            this.compareParameters = compareParameters;
            this.allParameters = allParameters;
            this.ignoreNullAndEmptyStr = ignoreNullAndEmptyStr;
        }

        /// <summary>
        /// This overload leaves allParameters null, so no tie-break pass runs. The given collection
        /// is appended to on every Compare call, so reusing one comparer for several pairs
        /// accumulates their entries.
        /// </summary>
        public BomComponentComparer(IEnumerable<SortingParameter> compareParameters, bool ignoreNullAndEmptyStr, ICollection<Tuple<IBomParameter, IBomParameter>> differenceList)
        {
            this.compareParameters = compareParameters;
            this.differenceList = differenceList;
            this.ignoreNullAndEmptyStr = ignoreNullAndEmptyStr;
        }

        /// <summary>
        /// Forwards to the first constructor, so there is no tie-break list and the ignore flag is
        /// false.
        /// </summary>
        public BomComponentComparer(params SortingParameter[] compareParameters)
            : this(compareParameters.AsEnumerable())
        {
        }

        /// <summary>
        /// Returns one shared instance, created on first use by the Lazy field.
        /// </summary>
        public static Comparer Default()
        {
            return DefaultComparer.Value;
        }

        /// <summary>
        /// Unlike Default(), this overload builds a new comparer on each call, because
        /// allParameters varies.
        /// </summary>
        public static Comparer Default(IEnumerable<Tuple<string, ListSortDirection>> allParameters)
        {
            return new BomComponentComparer(DefaultParameters, allParameters);
        }

        public static Comparer Designator
        {
            get { return DesignatorComparer.Value; }
        }

        public static Comparer Parameters(IEnumerable<SortingParameter> compareParameters, bool ignoreNullOrNothing = false)
        {
            return new BomComponentComparer(compareParameters, ignoreNullAndEmptyStr: ignoreNullOrNothing);
        }

        public static Comparer Parameters(IEnumerable<SortingParameter> compareParameters, ICollection<Tuple<IBomParameter, IBomParameter>> differenceList, bool ignoreNullOrNothing = false)
        {
            return new BomComponentComparer(compareParameters, ignoreNullAndEmptyStr: ignoreNullOrNothing, differenceList: differenceList);
        }

        public static Comparer Parameters(IEnumerable<SortingParameter> compareParameters, IEnumerable<SortingParameter> allParameters)
        {
            return new BomComponentComparer(compareParameters, allParameters);
        }

        int Comparer.Compare(IBomComponent x, IBomComponent y)
        {
            // The same reference, or both null, compares equal; a null argument sorts before any
            // component.
            if (x == y)
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;

            // compare all parameters in given order...
            var result = CompareByParameters(x, y, this.compareParameters, this.ignoreNullAndEmptyStr, this.differenceList);

            // if equal compare rest of parameters
            if (result == 0 && !this.allParameters.NullOrNothing())
            {
                result = CompareByParameters(x, y, this.allParameters, ignoreNullOrNothing: this.ignoreNullAndEmptyStr);
            }

            return result;
        }

        // compare by given parameters
        private static int CompareByParameters(IBomComponent x, IBomComponent y, IEnumerable<SortingParameter> compareParameters, bool ignoreNullOrNothing = false, ICollection<Tuple<IBomParameter, IBomParameter>> differenceList = null)
        {
            int result = 0;
            foreach (var p in compareParameters)
            {
                var paramName = p.Item1;
                var sortingOrder = p.Item2;

                IBomParameter xParameter;
                // A parameter a component lacks is left null here, and the branches below rely on
                // that.
                x.Parameters.TryGet(paramName, out xParameter);
                IBomParameter yParameter;
                y.Parameters.TryGet(paramName, out yParameter);

                // The same parameter object on both sides, or the parameter missing from both,
                // means no difference for this name.
                if (ReferenceEquals(xParameter, yParameter))
                    continue;

                // With the flag on, a parameter missing on one side counts as equal when the other
                // side's value is an empty string or default. For example, x lacking Comment while
                // y has Comment "" is skipped.
                if (ignoreNullOrNothing && ((xParameter is null && (yParameter.StrValue == string.Empty || yParameter.IsDefaultValue)) ||
                                            (yParameter is null && (xParameter.StrValue == string.Empty || xParameter.IsDefaultValue))))
                    continue;

                // A parameter missing on x alone sorts x first when ascending (-1) and last when
                // descending (+1).
                if (xParameter is null)
                {
                    // The result is set only once, so the first differing parameter fixes the sign
                    // even when later pairs are still recorded.
                    if (result == 0)
                    {
                        result = sortingOrder == ListSortDirection.Ascending ? -1 : 1;
                    }

                    if (!(differenceList is null))
                    {
                        differenceList.Add(new Tuple<IBomParameter, IBomParameter>(xParameter, yParameter));
                    }

                    // Without a difference list, the first difference ends the walk; with one,
                    // every parameter in the list is visited.
                    if (differenceList is null)
                    {
                        break;
                    }
                }
                else if (yParameter is null)
                {
                    if (result == 0)
                    {
                        result = sortingOrder == ListSortDirection.Ascending ? 1 : -1;
                    }

                    if (!(differenceList is null))
                    {
                        differenceList.Add(new Tuple<IBomParameter, IBomParameter>(xParameter, yParameter));
                    }

                    if (differenceList is null)
                    {
                        break;
                    }
                }
                else
                {
                    // The parameters' own IComparable ordering is used, and a descending entry
                    // negates it; for example, a value of 1 becomes -1.
                    var value = ((IComparable<IBomParameter>)xParameter).CompareTo(yParameter);
                    if (value != 0)
                    {
                        if (result == 0)
                        {
                            result = sortingOrder == ListSortDirection.Ascending ? value : -value;
                        }

                        if (!(differenceList is null))
                        {
                            differenceList.Add(new Tuple<IBomParameter, IBomParameter>(xParameter, yParameter));
                        }

                        if (differenceList is null)
                        {
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The default sort order is by Designator, then Comment, then Footprint, all ascending.
        /// </summary>
        private static readonly TupleList<string, ListSortDirection> DefaultParameters = new TupleList<string, ListSortDirection>
        {
            { "Designator", ListSortDirection.Ascending },
            { "Comment", ListSortDirection.Ascending },
            { "Footprint", ListSortDirection.Ascending }
        };

        private static readonly Lazy<Comparer> DefaultComparer = new Lazy<Comparer>(() => new BomComponentComparer(DefaultParameters));

        /// <summary>
        /// A shared comparer that orders by Designator ascending alone, built on first access.
        /// </summary>
        private static readonly Lazy<Comparer> DesignatorComparer = new Lazy<Comparer>(() => new BomComponentComparer(Tuple.Create("Designator", ListSortDirection.Ascending)));

        private readonly IEnumerable<SortingParameter> compareParameters;
        private readonly IEnumerable<SortingParameter> allParameters;
        private readonly ICollection<Tuple<IBomParameter, IBomParameter>> differenceList;
        private readonly bool ignoreNullAndEmptyStr;
    }
}
