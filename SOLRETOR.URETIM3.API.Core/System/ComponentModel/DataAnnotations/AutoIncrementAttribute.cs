/*
 * Marker attribute read by Annotations.GetColumns to set Column.IsAutoIncrement; allowed once per
 * property.
 */
using System;

namespace System.ComponentModel.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class AutoIncrementAttribute : Attribute
    {
    }
}
