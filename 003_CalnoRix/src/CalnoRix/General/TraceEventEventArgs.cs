/*
 * Wraps one trace event's details (cache, source, type, id, message) as read-only event data. Only
 * code in the same assembly can build it, because the constructor is internal.
 */
using System;

using System.Diagnostics;

namespace CalnoRix.General
{
 /// <summary>
 /// TraceListener argments
 /// </summary>
 public class TraceEventEventArgs : EventArgs
 {
  /// <summary>
  /// constructor
  /// </summary>
  internal TraceEventEventArgs(TraceEventCache eventCache,
  						 string source,
                          TraceEventType eventType,
                          int    id,
                          string message)
  {
   // Arguments are stored exactly as passed, with no checks, so a null cache, source or message is
   // simply returned later by its getter.
   m_EventCache = eventCache;
   m_EventType  = eventType;
   m_EventId    = id;
   m_Message    = message;
   m_Source	    = source;
  }

  private string m_Source;
  /// <summary>
  /// Source
  /// </summary>
  public string Source
  {
   get { return(m_Source); }
  }

  private TraceEventCache m_EventCache;
  /// <summary>
  /// eventCache
  /// </summary>
  public TraceEventCache EventCache
  {
   get { return(m_EventCache); }
  }

  private TraceEventType m_EventType;
  /// <summary>
  /// eventType
  /// </summary>
  public TraceEventType Type 
  {
   // The property is called Type, not EventType, though it returns the stored event type.
   get { return(m_EventType); }
  }

  private int m_EventId;
  /// <summary>
  /// eventId
  /// </summary>
  public int EventId
  {
   get { return(m_EventId); }
  }

  private string m_Message;
  /// <summary>
  /// Message
  /// </summary>
  public string Message
  {
   get { return(m_Message); }
  }

 }
}
