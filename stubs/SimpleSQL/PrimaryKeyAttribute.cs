// Stand-in for SimpleSQL's PrimaryKeyAttribute: marks the key column(s) of a row class.
// sqlite-net does not see it (the tables' keys are declared in the .sql scripts); SimpleSQLManager
// reads it to find the WHERE clause of UpdateTable.
using System;

namespace SimpleSQL
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }
}
