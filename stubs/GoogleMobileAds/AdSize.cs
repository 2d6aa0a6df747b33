// Stand-in for the Google Mobile Ads SDK's AdSize and AdPosition: the banner's size and place.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        private int width;
        private int height;

        public AdSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public override string ToString()
        {
            return width + "x" + height;
        }
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }
}
