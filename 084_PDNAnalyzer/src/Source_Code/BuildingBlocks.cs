/*
 * Holds the event argument types, the solver exception and the virtual component identifier that
 * other parts of the analyzer pass around. The event argument classes carry a data string, a
 * progress status with message and percent, or a model change kind. SolverException keeps the
 * solver's error code and message. VirtualCompId ties a component pin model to an id and an id
 * type.
 */
using System;

namespace PDNAnalyzer.Source_Code
{
    #region EventArgs

    public class OutputDataReceivedEventArgs : EventArgs
    {
        public String Data { get; set; }

        public OutputDataReceivedEventArgs(string data)
        {
            this.Data = data;
        }
    }

    public class ProgressChangedEventArgs : EventArgs
    {
        public ProgressStatus Status { get; set; }
        public string Message { get; set; }
        public int Percent { get; set; }
    }

    /// <summary>
    /// Args contains the kind of model change
    /// </summary>
    public class ModelChangedEventArgs : EventArgs
    {
        public ModelChangedType ChangeType { get; set; }
    }

    #endregion

    #region Exceptions

    /// <summary>
    /// Customized exceptions on retrieving solver stderr error code
    /// </summary>
    public class SolverException : Exception
    {

        /// <summary>
        /// Error code
        /// </summary>
        public string ErrorCode { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// Shows the solver's code in place of the call stack: ErrorCode if it is non-empty, else
        /// ErrorMessage if that is non-empty, else the normal trace. For example, code "E12" with
        /// message "bad mesh" yields "E12", and an empty code with "bad mesh" yields "bad mesh".
        /// </summary>
        public override string StackTrace
        {
            get
            {
                if (!string.IsNullOrEmpty(ErrorCode))
                {
                    return ErrorCode;
                }
                if (!string.IsNullOrEmpty(ErrorMessage))
                {
                    return ErrorMessage;
                }
                return base.StackTrace;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="code">error code</param>
        /// <param name="errorMessage">error message</param>
        public SolverException(string code, string errorMessage) : base(code)
        {
            // The code is also passed to the base constructor, so Message returns the code and not
            // errorMessage.
            this.ErrorCode = code;
            this.ErrorMessage = errorMessage;
        }
    }
    #endregion

    #region Virtual Component Id
    public class VirtualCompId
    {
        /// <summary>
        /// Marker of -1 for an id that points at no component; the constructor does not check ids
        /// against it.
        /// </summary>
        public static readonly int InvalidId = -1;

        public PDNA.DataModel.CompPinModel Model { get; private set; }
        public VirtualCompIdType IdType { get; private set; }
        public int ID { get; private set; }

        public VirtualCompId(PDNA.DataModel.CompPinModel pinModel, VirtualCompIdType idtype, int id)
        {
            this.IdType = idtype;
            this.Model = pinModel;
            this.ID = id;
        }
    }
    #endregion
}
