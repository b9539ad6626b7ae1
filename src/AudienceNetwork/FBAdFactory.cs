/*
 * Enums for the size and screen position of Audience Network ad views.
 */
namespace AudienceNetwork
{
    public enum AdSize
    {
        BANNER_HEIGHT_50,
        BANNER_HEIGHT_90,
        RECTANGLE_HEIGHT_250,
    }

    public enum AdPosition
    {
        CUSTOM,
        TOP,
        BOTTOM,
    }
}
