using System;

namespace ZENVAREX.Contracts.Attributes
{
    /// <summary>
    /// Marks an output event with the types it carries.
    /// </summary>
    [AttributeUsage(AttributeTargets.Event)]
    public class OutputAttribute : Attribute
    {
        public OutputAttribute(params Type[] types)
        {
        }
    }
}
