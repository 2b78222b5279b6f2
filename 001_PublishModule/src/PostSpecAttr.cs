/*
 * PostSpecAttr wraps a list, starting empty, of PostSpecAttrItem records, each linking a SiteID
 * and Title to two pairs of element type and attribute string.
 */
using System.Collections.Generic;

namespace Publish.Module
{
    public class PostSpecAttr
    {
        public IList<PostSpecAttrItem> List = new List<PostSpecAttrItem>();
        public PostSpecAttr() { }
    }

    public class PostSpecAttrItem
    {
        public int SiteID = 0;
        public string Title = "";
        public short EleType1 = 0;
        public string AttrItem1 = "";
        public short EleType2 = 0;
        public string AttrItem2 = "";
        public PostSpecAttrItem() { }
    }
}
