namespace ChartboostSDK
{
	/// <summary>
	/// Chartboost status bar behavior when an interstitial is loaded.
	/// Respect - Badge is set to cb badge visibility.  The status bar is hidden.  Layout does not expand into the top edge.
	/// Ignore - Does not interact with the closed or open state of the status bar.
	/// RespectButtons - As with respect, except the layout does expand into the top edge.  Apple interprets this property's behavior as an assertion the developer is creating a full-screen application and ignoring the slight re-flow of content on the screen. 
	/// More information is available under the StatusBarBehavior documentation section:  https://answers.chartboost.com/hc/en-us/articles/200780339-Chartboost-for-iOS
	/// </summary>
	public enum CBStatusBarBehavior{ Ignore, RespectButtons, Respect };		

	/// <summary>
	/// Click error codes:  error codes that occur during the click operations.
	/// </summary>
	public enum CBClickError{ UriInvalid, UriUnrecognized, AgeGateFailure, Internal };											

	/// <summary>
	/// Chartboost level type.  HIGHEST_LEVEL_REACHED, CURRENT_AREA, CHARACTER_LEVEL, OTHER_SEQUENTIAL, OTHER_NONSEQUENTIAL.  Find descriptions on the corresponding page:  https://answers.chartboost.com/hc/en-us/articles/200780919-Analytics
	/// </summary>
	public enum CBLevelType{ HIGHEST_LEVEL_REACHED = 1, CURRENT_AREA, CHARACTER_LEVEL, OTHER_SEQUENTIAL, OTHER_NONSEQUENTIAL }; // we need to start with 1
}
