/*
 * Decides which directory object types a search should show, from eight public boolean flags. The
 * constructors set the flags from defaults, from a bitwise e_ADType value, from explicit booleans
 * or from another filter. arrSelectedTypes, ToShowOrNotToShow and LDAPFilter then each read the
 * current flags on every call, so flag changes made after construction take effect at once.
 */
using System;

namespace CalnoRix.Controls.DS
{
    public class dsADSearchFilter
    {
        public CalnoRix.DS.e_ADType[] arrSelectedTypes
        {
            get
            {
                // A new array is built on every get, in the fixed order Computer, Container,
                // Domain, Group, Other, OU, User, so callers never share or mutate a cached copy.
                CalnoRix.DS.e_ADType[] arrTypes = new CalnoRix.DS.e_ADType[0];

                if (bShowComputers)
                    this.AddToTypes(CalnoRix.DS.e_ADType.Computer, ref arrTypes); ;

                if (bShowContainers)
                    this.AddToTypes(CalnoRix.DS.e_ADType.Container, ref arrTypes);

                if (bShowDomains)
                    this.AddToTypes(CalnoRix.DS.e_ADType.Domain, ref arrTypes);

                if (bShowGroups)
                    this.AddToTypes(CalnoRix.DS.e_ADType.Group, ref arrTypes);

                if (bShowOthers)
                    this.AddToTypes(CalnoRix.DS.e_ADType.Other, ref arrTypes);

                if (bShowOUs)
                    this.AddToTypes(CalnoRix.DS.e_ADType.OU, ref arrTypes);

                if (bShowUsers)
                    this.AddToTypes(CalnoRix.DS.e_ADType.User, ref arrTypes);

                return arrTypes;
            }
        }
        private void AddToTypes(CalnoRix.DS.e_ADType eNewType, ref CalnoRix.DS.e_ADType[] eTypes)
        {
            // GetUpperBound(0)+1 equals the current length, so an empty array gives index 0, and a
            // two-element array (upper bound 1) is resized to three with the new type stored at
            // index 2.
            int iUBound = eTypes.GetUpperBound(0) + 1;
            Array.Resize(ref eTypes, iUBound + 1);
            eTypes[iUBound] = eNewType;
        }

        public bool bShowUsers = false;
        public bool bShowComputers = false;
        public bool bShowGroups = false;
        public bool bShowOthers = false;
        public bool bShowUknowns = false;
        public bool bShowOUs = false;
        public bool bShowContainers = false;
        public bool bShowDomains = false;

        /// <summary>
        /// With no arguments only domains, containers and OUs are shown; every other flag keeps its
        /// false initializer.
        /// </summary>
        public dsADSearchFilter()
        {
            bShowDomains = true;
            bShowContainers = true;
            bShowOUs = true;
        }

        public dsADSearchFilter(CalnoRix.DS.e_ADType eADTypes)
        {
            // Each flag is set by masking the combined value, so passing User | Group turns on
            // exactly those two flags.
            bShowComputers = (eADTypes & CalnoRix.DS.e_ADType.Computer) == CalnoRix.DS.e_ADType.Computer;
            bShowContainers = (eADTypes & CalnoRix.DS.e_ADType.Container) == CalnoRix.DS.e_ADType.Container;
            bShowDomains = (eADTypes & CalnoRix.DS.e_ADType.Domain) == CalnoRix.DS.e_ADType.Domain;
            bShowGroups = (eADTypes & CalnoRix.DS.e_ADType.Group) == CalnoRix.DS.e_ADType.Group;
            bShowOthers = (eADTypes & CalnoRix.DS.e_ADType.Other) == CalnoRix.DS.e_ADType.Other;
            bShowOUs = (eADTypes & CalnoRix.DS.e_ADType.OU) == CalnoRix.DS.e_ADType.OU;
            bShowUknowns = (eADTypes & CalnoRix.DS.e_ADType.Unknown) == CalnoRix.DS.e_ADType.Unknown;
            bShowUsers = (eADTypes & CalnoRix.DS.e_ADType.User) == CalnoRix.DS.e_ADType.User;
        }

        public dsADSearchFilter(bool ShowUsers, bool ShowComputers, bool ShowGroups, bool ShowOthers, bool ShowUnkowns, bool ShowOUs, bool ShowContainers, bool ShowDomains)
        {
            bShowUsers = ShowUsers;
            bShowComputers = ShowComputers;
            bShowGroups = ShowGroups;
            bShowOthers = ShowOthers;
            bShowUknowns = ShowUnkowns;
            bShowOUs = ShowOUs;
            bShowContainers = ShowContainers;
            bShowDomains = ShowDomains;
        }

        /// <summary>
        /// All eight flags are copied, and a null oFilter throws NullReferenceException on the
        /// first read.
        /// </summary>
        public dsADSearchFilter(dsADSearchFilter oFilter)
        {
            bShowComputers = oFilter.bShowComputers;
            bShowContainers = oFilter.bShowContainers;
            bShowGroups = oFilter.bShowGroups;
            bShowOthers = oFilter.bShowOthers;
            bShowOUs = oFilter.bShowOUs;
            bShowUknowns = oFilter.bShowUknowns;
            bShowUsers = oFilter.bShowUsers;
            bShowDomains = oFilter.bShowDomains;
        }

        public bool ToShowOrNotToShow(CalnoRix.DS.e_ADType eType)
        {
            // A value matching no single case, such as a combination like User | Group, falls to
            // default and is decided by bShowUknowns.
            switch (eType)
            {
                case CalnoRix.DS.e_ADType.User: if (bShowUsers) return true; break;
                case CalnoRix.DS.e_ADType.Other: if (bShowOthers) return true; break;
                case CalnoRix.DS.e_ADType.Computer: if (bShowComputers) return true; break;
                case CalnoRix.DS.e_ADType.Group: if (bShowGroups) return true; break;
                case CalnoRix.DS.e_ADType.OU: if (bShowOUs) return true; break;
                case CalnoRix.DS.e_ADType.Container: if (bShowContainers) return true; break;
                case CalnoRix.DS.e_ADType.Domain: if (bShowDomains) return true; break;
                default: if (bShowUknowns) return true; break;
            }
            return false;
        }

        public string LDAPFilter
        {
            get
            {
                // Each chosen clause is appended inside one OR group; with nothing selected the
                // result is "(|)", and the default constructor yields
                // "(|(objectClass=organizationalUnit)(objectClass=container))".
                string sFilter = "(|";
                // Showing others or unknowns replaces every specific clause with a match-all on
                // objectClass, so the remaining flags are ignored in that case.
                if (bShowOthers || bShowUknowns)
                {
                    sFilter += "(objectClass=*)";
                }
                else
                {
                    if (this.bShowUsers)
                        sFilter += "(&(objectClass=User)(objectCategory=Person))";

                    if (this.bShowComputers)
                        sFilter += "(objectClass=computer)";

                    if (this.bShowGroups)
                        sFilter += "(objectClass=group)";

                    if (this.bShowOUs)
                        sFilter += "(objectClass=organizationalUnit)";

                    if (this.bShowContainers)
                        sFilter += "(objectClass=container)";
                }

                sFilter += ")";
                return sFilter;
            }
        }
    }
}
