// Stand-in for JetBrains.Annotations (code-analysis attributes, no behaviour).
using System;

namespace JetBrains.Annotations
{
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class CannotApplyEqualityOperatorAttribute : Attribute { }
}
