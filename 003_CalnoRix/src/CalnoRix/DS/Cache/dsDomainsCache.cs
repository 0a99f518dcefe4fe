namespace CalnoRix.DS.Cache {
  using System;
  using System.Collections.Generic;
  using System.Management;
  using CalnoRix.General;
  using System.DirectoryServices;
  using System.Threading;
  using CalnoRix.API;
  using System.Diagnostics;


  public class dsDomainsCache {
    #region delegates

    public delegate void dlgValidDomainFound(dsDomain oDomain);
    public delegate void dlgInvalidDomainFound(string sDomain, string sError);

    #endregion


    #region events

    public event dlgValidDomainFound evntValidDomainFound;
    public event dlgInvalidDomainFound evntInvalidDomainFound;

    #endregion


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal dsDomainsCache() {

      dictDomainsByKey = new Dictionary<string, dsDomain>();
      dictDomainsByDns = new Dictionary<string, dsDomain>();
      dictFailedDomains = new Dictionary<string, string>();

      dictTrusts = new Dictionary<string, DomainLister.DS_DOMAIN_TRUSTS>();
      dictDnsTrusts = new Dictionary<string, DomainLister.DS_DOMAIN_TRUSTS>();

      oAddLock = new object();
      oGetLock = new object();

      arrDomainsCache = null;
      InitData();

    }//dsDomainsCache



    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    ~dsDomainsCache() {
      
      foreach(dsDomain oDomain in dictDomainsByDns.Values) {
        oDomain.ReleaseDomain();
      }//foreach
    }//Destructor




    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private dsDomain AddDomain(dsDomain oDomain) {

      dsDomain retVal;


      lock (oAddLock) {

        if (!dictDomainsByKey.ContainsKey(oDomain.sDNSName.ToLower())) dictDomainsByKey.Add(oDomain.sDNSName.ToLower(), oDomain);
        if (!dictDomainsByKey.ContainsKey(oDomain.sNETBIOSName.ToLower())) dictDomainsByKey.Add(oDomain.sNETBIOSName.ToLower(), oDomain);
        if (!dictDomainsByKey.ContainsKey(oDomain.oSID.ToString().ToLower())) dictDomainsByKey.Add(oDomain.oSID.ToString().ToLower(), oDomain);
        if (!dictDomainsByDns.ContainsKey(oDomain.sDNSName.ToLower())) dictDomainsByDns.Add(oDomain.sDNSName.ToLower(), oDomain);

        retVal = oDomain;

      }//lock

      return retVal;

    }//AddDomain




    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void InitData() {
      try {

        dictTrusts.Clear();

        DomainLister.DS_DOMAIN_TRUSTS[] arrDomainTrusts = DomainLister.GetTrustedDomains();
        if (arrDomainTrusts == null) throw new Exception("There are no domains trusted by your ad client  or all domain trusts are broken (The WebClient requires the site tto be trusted:http//webclient deleted!)");

        foreach (DomainLister.DS_DOMAIN_TRUSTS oDT in arrDomainTrusts) {
          
          if(!string.IsNullOrEmpty(oDT.NetbiosDomainName)) dictTrusts.Add(oDT.NetbiosDomainName.ToLower(), oDT);
          if (!string.IsNullOrEmpty(oDT.DnsDomainName)) {
            if (!dictTrusts.ContainsKey(oDT.DnsDomainName.ToLower())) dictTrusts.Add(oDT.DnsDomainName.ToLower(), oDT);
            dictDnsTrusts.Add(oDT.DnsDomainName.ToLower(), oDT);
          }
        }//foreach

      }
      catch (Exception ex) {

        throw new Exception("Exception caught in [InitData] trying to query for the list of trusted domains; Most likely because RPC or RPCSDS or DNS client services are not running on this machine" , ex);

      }
    }//InitData




    /// <summary>
    /// This function should be assinged to the thread calling [EnumTrustedDomainsAsync]
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void AsyncGetDomainFromPing(object oDomain) {
      string sDomain = Convert.ToString(oDomain);

#if DEBUG

      Debug.WriteLine("Attempressting to enum domain [" + sDomain + "]");
#endif

      if (string.IsNullOrEmpty(sDomain)) {
        return;
      }

      dsDomain domain;
      try {
        domain = GetDomain(sDomain);

        if (evntValidDomainFound != null) evntValidDomainFound(domain);
      }
      catch (Exception ex) {
        if (evntInvalidDomainFound != null) evntInvalidDomainFound(sDomain.ToString(), sxDebug.GetRecursiveException(ex, "Exception caught in [AsyncGetDomainFromPing] while loading the domain"));  
      }
    }//AsyncGetDomainFromPing



    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void EnumTrustedDomainsAsync() {
      
      if (dictDnsTrusts.Count == 0) throw new Exception("[EnumTrustedDomainsAsync]: There are no domains in the cache; nothing to enum - Did you remember to call [EnumDomainsFromProgram.cs]");

      foreach (DomainLister.DS_DOMAIN_TRUSTS oDT in dictDnsTrusts.Values) {

        ParameterizedThreadStart oThreadStart = new ParameterizedThreadStart(AsyncGetDomainFromPing);
        Thread oThread = new Thread(oThreadStart);

        oThread.Start(oDT.NetbiosDomainName);
      }


    }//EnumTrustedDomainsAsync




    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void RefreshDomainsCache() {

      lock (oGetLock) {
        dictDomainsByKey.Clear();
        dictDomainsByDns.Clear();
        dictFailedDomains.Clear();

        dictTrusts.Clear();
        dictDnsTrusts.Clear();
        arrDomainsCache = null;

        InitData();
      }//lock

    }//RefreshDomainsCache




    /// <summary>
    /// This function is considered as the default call to GetDomain,
    /// It will return the domain captioned by what the software has as its own domain as the user domain name
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public dsDomain GetDomain() {
      dsDomain retVal = GetDomain(Environment.UserDomainName);
      return retVal;
    }//GetDomain()




    /// <summary>
    /// Returns the cached domain for the given name or sid,
    /// loading it from the list of trusted domains when it is not cached yet
    /// </summary>
    /// <param name="sDomain">dns or netbios name</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public dsDomain GetDomain(string sDomain) {
      dsDomain retVal;
      lock (oGetLock) {

        if (string.IsNullOrEmpty(sDomain)) throw new Exception("Invalid domain!; [sDomain] is null or empty");

        if (dictDomainsByKey.ContainsKey(sDomain.ToLower())) {

          retVal = dictDomainsByKey[sDomain.ToLower()];
          return retVal;

        } else if (dictFailedDomains.ContainsKey(sDomain.ToLower()))
          throw new Exception("Domain either doesn't exist OR is it currently off-line [" + sDomain + "]; server task says [" + dictFailedDomains[sDomain.ToLower()] + "]");
        else if (dictTrusts.ContainsKey(sDomain.ToLower())) {
          try {

            retVal = AddDomain(new dsDomain(dictTrusts[sDomain.ToLower()]));
            return retVal;

          } catch (Exception ex) {

            if (!dictFailedDomains.ContainsKey(dictTrusts[sDomain.ToLower()].NetbiosDomainName.ToLower()))
              dictFailedDomains.Add(dictTrusts[sDomain.ToLower()].NetbiosDomainName.ToLower(), sxDebug.GetRecursiveException(ex, "Exception caught in [AddDomain];"));

            throw new Exception("Exception caught while getting domain [" + sDomain + "] data from ADSI", ex);
          }

        }//else

        throw new Exception("Invalid domain! [" + sDomain + "] is not ADSI derived" + "\r\n");

      }//lock

    }//GetDomain(string sDomain)





    /// <summary>
    /// This method is used by some functions to get the domain of a resource caller (like a user for example)
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public dsDomain GetDomainFromAnyDE(DirectoryEntry oDE) {
      
      try {
        string sTarget = oDE.Properties["distinguishedName"][0].ToString().ToLower();
        return GetDomain(dsDomain.GetDomainFQDNFromPath(sTarget));
      } catch (Exception ex) {
        throw new Exception("Exception caught in [GetDomainFromAnyDe] of the calling DE [" + oDE.Path + "]" , ex);
      }//catch


    }//GetDomainFromAnyDE





    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public Dictionary<string, dsDomain> EnumTrustedDomains() {

      // Under the same lock as GetDomain, which the threads of EnumTrustedDomainsAsync run.
      lock (oGetLock) {
        foreach (DomainLister.DS_DOMAIN_TRUSTS oDT in dictDnsTrusts.Values) {
          try {

            if (string.IsNullOrEmpty(oDT.DnsDomainName)) continue;

            if (!dictDomainsByKey.ContainsKey(oDT.NetbiosDomainName.ToLower()) &&
            !dictFailedDomains.ContainsKey(oDT.NetbiosDomainName.ToLower()))
              AddDomain(new dsDomain(oDT));
          }
          catch (Exception ex) {
            string sDomain = oDT.NetbiosDomainName.ToLower();

            lock (dictFailedDomains) {

              if (!dictFailedDomains.ContainsKey(sDomain)) dictFailedDomains.Add(sDomain, sxDebug.GetRecursiveException(ex, "Exception caught in [EnumTrustedDomains] trying to instantiate domain"));
            }
          }//catch

        }//foreach
      }//lock

      return dictDomains;

    }//EnumTrustedDomains





    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool ExistsInCache(string sDomain) {

      bool retVal;
      lock (oGetLock) retVal = dictDomainsByKey.ContainsKey(sDomain.ToLower());
      if (retVal) return retVal;

    return false;
    }//ExistsInCache




    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool IsDomainExists(string sDomain) {

      if (string.IsNullOrEmpty(sDomain)) throw new Exception("Invalid domain! Null domain object passed");

      EnumTrustedDomains();
      bool retVal;
      lock (oGetLock) retVal = dictDomainsByKey.ContainsKey(sDomain.ToLower());

      return retVal;
    }//IsDomainExists



    #region properties




    public Dictionary<string, dsDomain> dictDomains {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get {
        return dictDomainsByDns;
      }//get
    }//dictDomainsList





    public List<string> lDomainNames {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get {
        List<string> retVal = new List<string>();

        if (dictTrusts != null) {
          foreach (DomainLister.DS_DOMAIN_TRUSTS oDT in dictTrusts.Values) {

            if (string.IsNullOrEmpty(oDT.DnsDomainName)) {

              sxDebug.WriteLine("No valid domain_trust for : " + oDT.NetbiosDomainName);
              if (evntInvalidDomainFound != null) evntInvalidDomainFound(oDT.NetbiosDomainName, "This domain doesn't have a DNS domain-trust");

              continue;
            }//if

            if (!retVal.Contains(oDT.DnsDomainName)) retVal.Add(oDT.DnsDomainName);
          }//foreach
        }//if

        return retVal;

      }//get
    }//lDomains




    public dsDomain[] arrDomains {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get {

        lock (oGetLock) {
          if (arrDomainsCache == null) {
            
            EnumTrustedDomains();

            arrDomainsCache = new dsDomain[dictDomains.Count];

            int i = 0;
            foreach (dsDomain oDomain in dictDomains.Values) {
              arrDomainsCache[i] = oDomain;
              i++;
            }//foreach

          }//if 

          return arrDomainsCache;
        }//lock


      }//get
    }//arrDomains


    #endregion

    Dictionary<string, dsDomain> dictDomainsByKey;
    Dictionary<string, dsDomain> dictDomainsByDns;
    Dictionary<string, string> dictFailedDomains;
    

    Dictionary<string, DomainLister.DS_DOMAIN_TRUSTS> dictTrusts;
    Dictionary<string, DomainLister.DS_DOMAIN_TRUSTS> dictDnsTrusts;

    private object oAddLock;
    private object oGetLock;

    dsDomain[] arrDomainsCache;


  }//end of class dsDomainsCache
}//end of ns calnoRix.ds.cache
