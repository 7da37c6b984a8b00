/*
 * Defines state enums and a generic State holder. Its Type starts at the enum's zero-valued
 * member, such as Pending, and its Progress percentage is clamped on set.
 */
using System;

namespace SelsaRix.Importer.Model
{
    public enum StateType
    {
        Pending,
        InProgress,
        Success,
        Canceled,
        Failed
    }

    public enum AddinUpdateStateType
    {
        NoUpdates,
        HasUpdates,
        InProgress,
        Success,
        Failed
    }

    public class State<T> where T : struct, IConvertible
    {
        public State()
        {
            Type = default(T);
            Progress = 0;
        }

        public T Type { get; internal set; }
        private int _progress; //0 <= Progress <= 100

        public int Progress
        {
            get { return _progress; }
            // Out-of-range values are clamped rather than rejected: -5 stores 0, 150 stores 100
            // and 42 stays 42.
            internal set
            {
                if (0 >= value)
                {
                    _progress = 0;
                    return;
                }

                if (100 <= value)
                {
                    _progress = 100;
                    return;
                }

                _progress = value;
            }
        }

        public string Message { get; internal set; }
    }
}
