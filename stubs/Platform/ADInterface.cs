// Stand-in for the ad banner service: there is no banner here, so hiding it does nothing.
public static class ADInterface
{
    public static void HideAdBanner()
    {
    }
}
