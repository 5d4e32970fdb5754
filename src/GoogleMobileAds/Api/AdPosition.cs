namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The positions enum defines the positions that can be used to
    /// display the banner ad on the screen.
    /// </summary>
    public enum AdPosition
    { 
        Top, 
        Bottom
    }
}
