using System;

namespace CalnoRix.Servers
{
    /// <summary> A class that represents the status icons </summary>
    public class sxAvailabilitysIconSet
    {
        /// <summary>Image object with unknonw server state</summary>
        public System.Drawing.Image _imgServerIconUnknown;
        /// <summary>Image object with online server state</summary>
        public System.Drawing.Image _imgServerIconOnline;
        /// <summary>Image object with offline server state</summary>
        public System.Drawing.Image _imgServerIconOffline;

        /// <summary> Constructor that doesn't initialize anything </summary>
        public sxAvailabilitysIconSet()
		{
        }

        /// <summary> Constructor that will initialize icon objects from passed parameters </summary>
        /// <param name="imgServerIconUnknown">Images Object that represents Unknown state image</param>
        /// <param name="imgServerIconOnline">Images Object that represents Online state image</param>
        /// <param name="imgServerIconOffline">Images Object that represents Offline state image</param>
        public sxAvailabilitysIconSet(System.Drawing.Image imgServerIconUnknown, System.Drawing.Image imgServerIconOnline, System.Drawing.Image imgServerIconOffline)
        {
            // The order of the assignments does not matter; each argument is stored as given, and
            // null leaves that icon unset.
            _imgServerIconOffline = imgServerIconOffline;
            _imgServerIconOnline = imgServerIconOnline;
            _imgServerIconUnknown = imgServerIconUnknown;
        }
    }
}
