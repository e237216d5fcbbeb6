namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Values follow declaration order from Top as 0. Reordering changes each member's numeric
    /// value.
    /// </summary>
    public enum AdPosition
    {
        // Ad is anchored to the top of the screen.
        Top,

        // Ad is anchored to the bottom of the screen.
        Bottom,

        // Ad is anchored to the top-left of the screen.
        TopLeft,

        // Ad is achored to the top-right of the screen.
        TopRight,

        // Ad is achored to the bottom-left of the screen.
        BottomLeft,

        // Ad is achored to the bottom-right of the screen.
        BottomRight,

        // Ad is centered on the screen.
        Center
    }
}
