// Stands in for the unserved ReactiveUI.WPF package; written for this project.
using System.Windows.Markup;

// Lets XAML use xmlns:rxui="http://reactiveui.net" for the ReactiveUI namespace.
[assembly: XmlnsDefinition("http://reactiveui.net", "ReactiveUI")]
