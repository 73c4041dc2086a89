/// <summary>
/// String constants naming the assembly and giving its product, description and title suffix text.
/// </summary>
internal class AssemblyRef
{
	internal const string AssemblyNameSuffix = "";
	internal const string AssemblyName = "DaldeTec";
	internal const string AssemblyProduct = "Infragistics Ultimate";
	internal const string AssemblyDescriptionBase = "Components for Xamarin Forms";
	internal const string ProductTitleSuffix = " [Release]";
}
