/*
 * Exception that only carries a message, handed straight to the base Exception.
 */
using System;

namespace Zaltanix.Lang
{
    public class EnumBaseParseException : Exception
    {
        public EnumBaseParseException(string msg) : base(msg)
        {}
    }
}
