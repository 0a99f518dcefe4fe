/*
 * Abstract filter that decides whether a search result item is denied; Empty returns a new filter
 * that denies nothing.
 */
namespace CalnoRix.Controls.DS
{
    public abstract class dsCustomADFilter
    {
        public static dsCustomADFilter Empty 
        { 
            get { return new dsEmptyCustomADFilter(); } 
        }

        public abstract bool Deny(dsSearchResultItem oItem); 
    }

    class dsEmptyCustomADFilter : dsCustomADFilter
    {
        public override bool Deny(dsSearchResultItem oItem) {return false;}
    }
}
