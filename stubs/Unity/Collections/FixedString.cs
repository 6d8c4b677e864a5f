// Stand-in for Unity.Collections' FixedString32Bytes: a text of at most 29 bytes of UTF-8 (the
// rest of its 32 bytes hold the length); a longer string does not fit and throws, as it does there.
using System;
using System.Text;

namespace Unity.Collections
{
    public struct FixedString32Bytes
    {
        private const int k_MaxBytes = 29;

        private string m_Value;

        public FixedString32Bytes(string source)
        {
            if (Encoding.UTF8.GetByteCount(source ?? "") > k_MaxBytes)
                throw new ArgumentException($"FixedString32Bytes: Truncation while copying \"{source}\"");
            m_Value = source ?? "";
        }

        public override string ToString() => m_Value ?? "";
    }
}
