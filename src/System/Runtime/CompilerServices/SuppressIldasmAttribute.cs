using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// This attribute denotes whether the ILDASM tool should be used to disassemble the code.
    /// </summary>
    public sealed class SuppressIldasmAttribute : Attribute { }
}
