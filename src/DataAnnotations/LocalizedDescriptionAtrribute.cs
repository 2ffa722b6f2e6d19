/*
 * A DescriptionAttribute whose Description is looked up by key in the resources of a given type on
 * every read, using the current UI culture; a missing key yields null.
 */
using System.ComponentModel;
using System.Resources;

namespace LORRIVEX.Framework.DataAnnotations
{
    public class LocalizedDescriptionAtrribute : DescriptionAttribute
    {
        private System.Type _resourceType;
        private string _key;

        public override string Description
        {
            get
            {
                ResourceManager resMgr = new ResourceManager(_resourceType);
                return resMgr.GetString(_key);
            }
        }

        public LocalizedDescriptionAtrribute(System.Type resource, string key)
        {
            _resourceType = resource;
            _key = key;
        }

    }
}
