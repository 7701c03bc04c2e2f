namespace GoogleMobileAds.Api
{
    /// <summary>
    /// AdPosition is used to specify where on the screen banner ads are
    /// displayed.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Numeric values follow declaration order from Top = 0.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    }
}
