// Stand-in for the unserved ReactiveUI.Fody NuGet package, written for this project; not the original code.
using System;

namespace ReactiveUI.Fody.Helpers
{
    /// <summary>Marks an auto-property whose setter the ReactiveUI.Fody weaver turns into RaiseAndSetIfChanged.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReactiveAttribute : Attribute
    {
    }
}
