namespace Publish.Module
{
    public class UnionIndustry
    {
        public UnionIndustry() { }
    }
}
