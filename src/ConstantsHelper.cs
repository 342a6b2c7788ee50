using System;


/// <summary>
/// The package names behind Constants.ANDROID_PACKAGE_NAME and Constants.AMAZON_PACKAGE_NAME.
/// The last dot-separated segment of each is a game type: the Android one is the type whose in-app
/// items JsonParser.ParseMetaData keeps as they are, the Amazon one the type whose item ids it
/// rewrites for the Amazon store. The two must differ, or every platform check takes the Amazon
/// path.
/// </summary>
public static class ConstantsHelper
{
	[NonSerialized]
	public static string ANDROID_PACKAGE_NAME = "com.example.bakerydozer";

	[NonSerialized]
	public static string AMAZON_PACKAGE_NAME = "com.example.bakerydozerk";
}
