namespace Publish.Module
{
    public class IndustryItem
    {
        public IndustryItem() { }
    }
}
