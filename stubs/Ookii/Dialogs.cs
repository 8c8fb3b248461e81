// Stand-in for the Ookii.Dialogs package, which NuGet does not serve here: src/ imports the namespace
// and calls none of its members, so the namespace alone is declared.
namespace Ookii.Dialogs { }
