namespace Melnotro.Performance.StackWalk.ComInterop
{
    /// <summary>
    /// A COM HRESULT as returned through a vtable call; only S_OK counts as success.
    /// </summary>
    public readonly struct HResult
    {
        public const int S_OK = 0;
        public const int E_FAIL = unchecked((int)0x80004005);
        public const int E_NOTIMPL = unchecked((int)0x80004001);

        public HResult(int value)
        {
            Value = value;
        }

        public int Value { get; }

        public bool IsOK => Value == S_OK;

        public static explicit operator bool(HResult hr) => hr.IsOK;

        public override string ToString() => "0x" + Value.ToString("X8");
    }
}
