using CalnoRix.Collections;

namespace EvlaRen
{
    /// <summary>
    /// The post-check rows bound to the progress control's grid.
    /// </summary>
    public class sxPostCheckBindableList : sxSortableBindingList<sxPostCheck>
    {
    }
}
