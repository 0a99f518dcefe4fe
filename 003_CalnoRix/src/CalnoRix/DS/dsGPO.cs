/*
 * Wraps the group policy objects of a domain's directory and exposes their display name and file
 * paths, plus a list view item that shows one. EnumGPOs binds to the Policies container under
 * System in the domain's naming context and builds one dsGPO from each child entry. The two
 * constructors take either a ready directory entry or a GUID plus a domain. Each wrapper keeps its
 * entry and the GUID parsed from the entry's name attribute; sDCFilesPath finds the domain again
 * from the entry's path, through dsCache, to build a SYSVOL UNC path.
 */
using System;
using System.Diagnostics;
using System.DirectoryServices;
using System.IO;
using System.Windows.Forms;
using CalnoRix.DS.Cache;

namespace CalnoRix.DS
{
   /// <summary>Represents a group policy object of a domain.</summary>
   public  class dsGPO
   {
      /// <summary>
      /// Stays Guid.Empty when the GUID constructor fails, which makes sDCFilesPath return null.
      /// </summary>
      private Guid      m_oGUID;   //internal GUID of the GPO.
      private DirectoryEntry m_oDE;
      /// <summary>
      /// Set only by the GUID constructor when the lookup throws; null otherwise.
      /// </summary>
      private string    m_sError;


       [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
       public static dsGPO[] EnumGPOs(dsDomain oDomain)
      {
         // get all policy objects in container
         dsGPO[]     oGPOs    = new dsGPO[0];
         // For a domain with the distinguished name DC=corp,DC=example, this yields the domain's
         // LDAP prefix followed by "/CN=Policies,CN=System,DC=corp,DC=example".
         string         sLDAP = oDomain.sDomainLDAPString + "/CN=Policies,CN=System," + oDomain.sDistinguishedName;
         DirectoryEntry oDE;
         DirectoryEntry oDEChild;

         try
         {
            oDE = new DirectoryEntry(sLDAP);
            // Enumerating Children forces the bind, so an unreachable server or a wrong path shows
            // up here as an exception.
            foreach (DirectoryEntry oDEChild0 in oDE.Children)
            {
               oDEChild = oDEChild0;
               // Grows the array by one for each child: on the empty array the upper bound is -1,
               // so the new length is 1, then 2, and so on.
               Array.Resize(ref oGPOs, oGPOs.GetUpperBound(0) + 2);
               // A child whose name attribute is not a GUID throws in the constructor, and the
               // catch below then discards every entry found so far.
               oGPOs[ oGPOs.GetUpperBound(0)] = new dsGPO(oDEChild);
            }
         }
         catch ( Exception e)
         {
            Debug.WriteLine("Error getting GPOs from " + oDomain.sDNSName + ": " + e.Message);
            // A null result means failure, while a container with no children returns an empty
            // array.
            return null;
         }

         return oGPOs;
      }

       [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
       public dsGPO(DirectoryEntry oDE)
      {
         m_sError = null;

         m_oDE = oDE;
         // The name attribute holds the braced GUID, which the Guid constructor accepts; any
         // exception here goes back to the caller.
         m_oGUID   = new Guid(oDE.Properties["name"].Value.ToString());
      }

       [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
       public dsGPO( Guid oGUID, dsDomain oDomain)
      {
         m_sError = null;

         try
         {
                // Guid.ToString() gives no braces, so they are added to match the CN={guid} naming
                // of policy entries.
                string sLDAP = oDomain.sDomainLDAPString + "/CN={" + oGUID.ToString() + "},CN=Policies,CN=System," + oDomain.sDistinguishedName;

            m_oDE = new DirectoryEntry(sLDAP);
            // Reading a property forces the bind, so a missing policy is detected here, and the
            // GUID is taken from the directory rather than from the argument.
            m_oGUID = new Guid(m_oDE.Properties["name"].Value.ToString());
         }
         catch (Exception err)
         {
            m_sError = "Error accessing GPO on DC '" + oDomain.sDNSName + "': GPO " + oGUID + "not there?! " + err.Message;
         }
      }

      /// <summary>Gets the display name of the GPO.</summary>
      public string  sDisplayName      
      {
          [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          get 
          { 
              
              if (m_oDE == null)
                  return null;

              return m_oDE.Properties["displayName"].Value.ToString(); 
          }
      }

      
        /// <summary>Gets the file system path of this GPO as stored in the directory.</summary>
        public string  sDomainFilesPath  
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get 
            { 
                if (m_oDE == null)
                    return null;

                return m_oDE.Properties["gPCFileSysPath"].Value.ToString(); 
            }
        }

        /// <summary>Gets the SYSVOL path of this GPO below the domain's DNS name.</summary>
        public string sDCFilesPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                dsDomain oDomain;

                // Guards the case where the GUID constructor failed.
                if (m_oGUID == Guid.Empty)
                    return null;

                // The domain comes from the entry's own path, not from any domain passed to a
                // constructor.
                oDomain = GetDomain();

                // The policy folder is named by the braced GUID. Ends with a backslash so file names
                // can be appended directly.
                return "\\\\" + oDomain.sDNSName + "\\SYSVOL\\" + oDomain.sDNSName + "\\Policies\\" + m_oGUID.ToString("B").ToUpper() + "\\";
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private  dsDomain GetDomain()
        {
         string sLDAPPath = m_oDE.Path.ToString();
                sLDAPPath        = sLDAPPath.Substring( sLDAPPath.ToLower().IndexOf("dc=")+3);
                sLDAPPath        = sLDAPPath.ToLower().Replace(",dc=",".");
         // Looks up the domain in the shared cache by the lowercase dotted name.
         dsDomain oDomain  = dsCache.Domains.GetDomain(sLDAPPath);

         return oDomain;         
        }
   }


 
    /// <summary>
    /// A list view row for one GPO; its text is taken from the display name when the item is
    /// created and is not refreshed afterwards.
    /// </summary>
    public class dsGPOListItem : ListViewItem
  {
     private dsGPO m_oGPO;

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public dsGPOListItem( dsGPO oGPO) 
    {
      m_oGPO = oGPO;
      Text        = m_oGPO.sDisplayName;
      // Names an image that the owning ListView's image list must contain.
      ImageKey    = "gpo";
    }

    public dsGPO oGPO
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get 
        {
          return m_oGPO;
        }
    }
  }     
}
