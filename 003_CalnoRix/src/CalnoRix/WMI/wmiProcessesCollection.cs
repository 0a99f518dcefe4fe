using System;
using System.Collections.Generic;

using System.Collections;

namespace CalnoRix.WMI
{
 /// <summary>
 /// Collection of processes
 /// </summary>
 public class wmiProcessesCollection : CollectionBase
 {
  /// <summary>
  /// Default Constructor
  /// </summary>
  public wmiProcessesCollection()
  {
  }

  /// <summary>
  /// Add Object to Collection 
  /// </summary>
  /// <param name="oProc">
  /// Object to append 
  /// </param> 
  public void Add(wmiProcess oProc)
  {
   // CollectionBase.List accepts any object, so this typed Add is what keeps entries as
   // wmiProcess.
   List.Add(oProc);
  }

  /// <summary>
  /// Remove object From Collection
  /// </summary>
  /// <param name="oProc">
  /// object to remove
  /// </param>
  public void Remove(wmiProcess oProc)
  {
   // Removes only the first matching entry and does nothing when the object is absent.
   List.Remove(oProc);
  }

  /// <summary>
  /// Represents an Item at certain index
  /// </summary>
  public wmiProcess this[int index]
  {
   get
   {
    // An index outside the range of Count throws ArgumentOutOfRangeException.
    return (wmiProcess) List[index];
   }

  }

 }
}
