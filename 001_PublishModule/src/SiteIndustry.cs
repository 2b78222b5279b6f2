namespace Publish.Module
{
    public class SiteIndustry
    {
        public SiteIndustry() { }
    }
}
