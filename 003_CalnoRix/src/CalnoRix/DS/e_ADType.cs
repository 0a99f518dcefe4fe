using System;

namespace CalnoRix.DS
{
    /// <summary>
    /// Directory object types as bit flags. The callers name the same type in several schemes
    /// (User, USER, aUser, eObj_Users...); each name of one type has the same bit, so masks built
    /// with one scheme can be tested with another.
    /// </summary>
    [Flags]
    public enum e_ADType
    {
        None = 0,
        ecdy_none = None,
        CANCEL = None,
        eObj_Unknown = None,

        User = 0x01,
        USER = User,
        aUser = User,
        eObj_Users = User,

        Group = 0x02,
        GROUP = Group,
        aGroup = Group,
        eObj_Groups = Group,

        Computer = 0x04,
        COMPUTER = Computer,
        Machine = Computer,
        aComputer = Computer,
        eObj_Computers = Computer,

        OU = 0x08,
        OrganisationalUnit = OU,
        aOU = OU,
        eOrgUnit = OU,
        eObj_OrganisationalUnit = OU,

        Container = 0x10,
        eContainer = Container,
        eObj_Container = Container,
        // dsADSearcher searches (objectClass=container) for this flag.
        aOrganizationalUnit = Container,

        Domain = 0x20,
        DOMAIN = Domain,
        eDomain = Domain,

        Other = 0x40,
        OTHER = Other,
        eObj_Others = Other,

        Unknown = 0x80,

        // Security principals: the objects that can be trustees of an ACE.
        aObjTrustee = User | Group | Computer,

        ALL = User | Group | Computer | OU | Container | Domain | Other | Unknown,
        All = ALL,
        aAll = ALL,
        eObj_AllTypes = ALL
    }
}
