using System.Windows;

// The theme dictionary Themes/Generic.xaml of this assembly holds the views' styles.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
