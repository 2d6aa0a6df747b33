// Stand-in for SimpleSQL's IgnoreAttribute: a member that is not a column. On properties,
// SimpleSQLManager leaves them out of Insert and UpdateTable; on methods it is only a marker.
using System;

namespace SimpleSQL
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public class IgnoreAttribute : Attribute
    {
    }
}
