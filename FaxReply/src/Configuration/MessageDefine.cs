/*
 * Declares two string-typed field definitions, ID and Body, each taking its class name as Name.
 */
using System;

namespace FaxReply.Configuration
{
    public sealed class MessageDefine
    {
        public sealed class ID : TypeFieldBase<String>
        {
        }

        public sealed class Body : TypeFieldBase<String>
        {
        }
    }
}
