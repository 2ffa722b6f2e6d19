/*
 * A user entity whose property setters raise change notification only when the value really
 * changes. Per-user permission entries hold three-state flags, where null means not set and true
 * or false is an explicit override. GetPermissionLevel resolves one access: an explicit user flag
 * wins; otherwise the role's level is used, or the permission's DefaultAccessLevel when the role
 * has no entry; with no role the answer is false. SetPermissionLevel, ClearPermissionLevel and
 * AddPermission write those flags, and UpdateData merges another user's data and entries into this
 * one. CanBeHandledByCurrentUser builds on GetPermissionLevel, and IsPasswordSecure is a
 * standalone static check.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using LORRIVEX.Framework.Entities;
using LORRIVEX.Framework.Extensions;
using LORRIVEX.Logging;
using Newtonsoft.Json;
using NHibernate.Proxy;

#endregion

namespace LORRIVEX.Framework.Authorization.Entities
{
    /// <summary>
    /// Description of User.
    /// </summary>
    [Serializable]
    public class User:AuthorizationEntityBase
    {
        /// <summary>
        /// Starts with an empty list so that Permissions and every permission method work on a new
        /// user before any list is assigned.
        /// </summary>
        public User ()
        {
            _permissions = new List<UserPermission>();
        }

        #region PROPERTIES  
       /// <summary>
       /// Serialized without type names. The setter compares references (IList has no value
       /// equality), so it replaces the list without merging entries; UpdateData is the method that
       /// merges.
       /// </summary>
       [JsonProperty(TypeNameHandling=TypeNameHandling.None)]
        public virtual IList<UserPermission> Permissions
        {
            get{ return _permissions; }
            set
            {
                if (_permissions != value)
                {
                    _permissions = value;
                    OnPropertyChanged("Permissions");
                }
            }
        }

        /// <summary>
        /// Like the other notifying properties here, assigning the current value again stores
        /// nothing and raises no OnPropertyChanged, so two identical assignments notify only once.
        /// </summary>
        public virtual DateTime? LastLogin
        {
            get{ return _lastLogin; }
            set
            {
                if (_lastLogin != value)
                {
                    _lastLogin = value;
                    OnPropertyChanged("LastLogin");
                }
            }
        }

        public virtual Role Role
        {
            get{ return _role; }
            set
            {
                if (_role != value)
                {
                    _role = value;
                    OnPropertyChanged("Role");
                }
            }
        }

        public virtual string UserName
        {
            get{ return _userName; }
            set
            {
                if (_userName != value)
                {
                    _userName = value;
                    OnPropertyChanged("UserName");
                }
            }
        }

        public virtual int UserId
        {
            get { return _userId; }
            set
            {
                if (_userId != value)
                {
                    _userId = value;
                    OnPropertyChanged("UserId");
                }
            }
        }

        public virtual string PasswordHash
        {
            get{ return _passwordHash; }
            set
            {
                if (_passwordHash != value)
                {
                    _passwordHash = value;
                    OnPropertyChanged("PasswordHash");
                }
            }
        }

        public virtual string DisplayName
        {
            // Falls back to the user name when no display name is stored. For example, with
            // _displayName "" and _userName "bob" the getter returns "bob", and setting "" clears
            // the stored name back to that fallback.
            get{ return string.IsNullOrEmpty(_displayName)? _userName: _displayName; }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        public virtual string CardUID
        {
            get{ return _cardUid; }
            set
            {
                if (_cardUid != value)
                {
                    _cardUid = value;
                    OnPropertyChanged("CardUID");
                }
            }
        }

        /// <summary>
        /// A plain auto-property, so unlike its neighbours it raises no change notification.
        /// </summary>
        public virtual bool IsExternalUser { get; set; }


        /// <summary>
        /// Computed from Permissions, so it is kept out of XML and JSON. An entry counts when any
        /// of its five flags has a value, so an explicit false counts as special just like true.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public virtual bool HasSpecialPermissions
        {
            get { return Permissions.Where(x => x.HasReadAccess.HasValue ||
                                                x.HasModifyAccess.HasValue ||
                                                x.HasExecuteAccess.HasValue ||
                                                x.HasDeleteAccess.HasValue ||
                                                x.HasCreateAccess.HasValue).Count() > 0;
            }
        }
        #endregion

        #region METHODS
           public override string ToString()
           {
               // Formats as id, colon, name; for example user 7 named "admin" gives "7:admin".
               return _userId + ":" + _userName;
           }

           /// <summary>
           /// Copies scalar values from source, then makes Permissions match source's entries by
           /// ReferredPermissionId: it updates entries found once in source, removes the rest, and
           /// adds source entries that this user lacks.
           /// </summary>
           public virtual void UpdateData(User source)
           {
                // When source compares equal to this user, nothing is copied.
                if(this!=source)
                {
                    // Compares through the DisplayName getter, so a fallback value can become
                    // stored. For example, if source has no display name and the user name "bob",
                    // and this user shows "Robert", _displayName is set to "bob".
                    if(DisplayName!=source.DisplayName)
                    {
                        DisplayName = source.DisplayName;
                    }

                    if(LastLogin!=source.LastLogin)
                    {
                        LastLogin = source.LastLogin;
                    }

                    if(this.Role!=source.Role)
                    {
                        this.Role = source.Role;
                    }

                    if(UserId!=source.UserId)
                    {
                        UserId = source.UserId;

                    }

                    if(UserName!=source.UserName)
                    {
                        UserName = source.UserName;
                    }

                    if(CardUID!=source.CardUID)
                    {
                        CardUID = source.CardUID;
                    }

                    // A null hash in source never overwrites the stored hash, so a source built
                    // without a password keeps the current one.
                    if(PasswordHash!=source.PasswordHash && source.PasswordHash!=null)
                    {
                        PasswordHash = source.PasswordHash;
                    }

                    //Update special permissions
                    for(int i=Permissions.Count-1;i>=0;i--)
                    {
                        // The loop runs from the end so that RemoveAt(i) only shifts entries that
                        // were already visited. Matching is by ReferredPermissionId, and only a
                        // single match counts.
                        var up = source.Permissions.Where(x => x.ReferredPermissionId == Permissions[i].ReferredPermissionId).ToList();
                        if(up.Count()==1)
                        {
                            // Values pass through the UserPermission setters, so the implications
                            // between flags are applied again in this order: Create, Delete,
                            // Execute, Modify, Read.
                            Permissions[i].HasCreateAccess = up[0].HasCreateAccess;
                            Permissions[i].HasDeleteAccess = up[0].HasDeleteAccess;
                            Permissions[i].HasExecuteAccess = up[0].HasExecuteAccess;
                            Permissions[i].HasModifyAccess = up[0].HasModifyAccess;
                            Permissions[i].HasReadAccess = up[0].HasReadAccess;
                        }
                        else
                        {
                            // An entry with no match, or with more than one match, in source is
                            // dropped.
                            Permissions.RemoveAt(i);

                        }
                    }

                    for(int i=0;i<source.Permissions.Count;i++)
                    {
                        // After the first pass every remaining entry has exactly one counterpart
                        // in source, so this pass only adds the source entries that are still
                        // missing.
                        var up = Permissions.Where(x => x.ReferredPermissionId == source.Permissions[i].ReferredPermissionId).ToList();
                        if(up.Count==0)
                        {
                            Permissions.Add(source.Permissions[i]);
                            // The added entry's owner is set to this user, so its User
                            // back-reference points here afterwards.
                            source.Permissions[i].User = this;
                        }
                    }
                }
           }

           /// <summary>
           /// Add a permission to the user
           /// </summary>
           /// <param name="permissionInfo"></param>
           /// <param name="accessLevel"></param>
           /// <returns></returns>
           public virtual bool AddPermission(PermissionInfo permissionInfo,AccessControl accessLevel)
           {
               // Turns the accessLevel mask into five true or false flags on an existing or new
               // entry. Every flag gets a value, so all of them become overrides, and the method
               // always returns true.
               UserPermission userPermission;
               if(HasPermission(permissionInfo))
               {
                   //Modify permission level if permission exists
                   userPermission=GetPermission(permissionInfo);
               // The order of the assignments matters because of the setter cascades. For
               // FullAccess (0x27): Create true sets Modify and Read true, Delete becomes true,
               // Execute false, and Modify and Read stay true. The result is Read, Modify, Create
               // and Delete granted, with Execute denied.
               userPermission.HasCreateAccess=(accessLevel & AccessControl.Create)==AccessControl.Create;
               userPermission.HasDeleteAccess=(accessLevel & AccessControl.Delete)==AccessControl.Delete;
               userPermission.HasExecuteAccess=(accessLevel & AccessControl.Execute)==AccessControl.Execute;
               userPermission.HasModifyAccess=(accessLevel & AccessControl.Modify)==AccessControl.Modify;
               userPermission.HasReadAccess=(accessLevel & AccessControl.Read)==AccessControl.Read;

               }
               else
               {
                   //Add a new permission if not existant
                   userPermission=new UserPermission(permissionInfo);
               userPermission.HasCreateAccess=(accessLevel & AccessControl.Create)==AccessControl.Create;
               userPermission.HasDeleteAccess=(accessLevel & AccessControl.Delete)==AccessControl.Delete;
               userPermission.HasExecuteAccess=(accessLevel & AccessControl.Execute)==AccessControl.Execute;
               userPermission.HasModifyAccess=(accessLevel & AccessControl.Modify)==AccessControl.Modify;
               userPermission.HasReadAccess=(accessLevel & AccessControl.Read)==AccessControl.Read;
                   Permissions.Add(userPermission);
               }
              return true;
           }

           /// <summary>
           /// Changes the user permission for the given PermissionId with the given Permission Level
           /// </summary>
           /// <param name="availablePermissions">The permissions available by the currently running process</param>
           /// <param name="permissionId"></param>
           /// <param name="accessLevel"></param>
           /// <param name="permissionGranted"></param>
           public virtual void SetPermissionLevel(IList<PermissionInfo> availablePermissions,int permissionId,AccessControl accessLevel, bool permissionGranted)
           {
               // Sets one flag of the user's override for permissionId to permissionGranted.
               // Nothing is written unless exactly one available permission has that id and the
               // user has a role.
               UserPermission up=null;
               RolePermission rp=null;
               bool? userP = null;
               byte rolebyte;
               
               // An id that is missing, or present more than once, in availablePermissions logs a
               // warning and leaves the user unchanged.
               var pInfo = availablePermissions.Where(x => x.UniquePermissionId == permissionId).ToList();
               if(pInfo.Count!=1)
               {
                   ApplicationLogger.LogWarning("No permission found with id: "+permissionId);
                   return;
               }
               
               //Get user permission
               var userPermissions = Permissions.Where(x => x.ReferredPermissionId == permissionId).ToList();
               // Only a single existing entry is used; with duplicate entries for the id, up stays
               // null here and a new entry is appended below.
               if(userPermissions.Count==1)
               {
                   up=userPermissions[0];
                   //Save value of the specified access, if it exists.

                   switch(accessLevel)
                   {
                       // Only the five single flags select a case. Read|Modify, FullAccess and any
                       // other combination fall through without effect, here and in the switches
                       // below.
                       case AccessControl.Read | AccessControl.Modify:
                           break;
                       case AccessControl.Read:
                           userP=up.HasReadAccess;
                           break;
                       case AccessControl.Modify:
                           userP=up.HasModifyAccess;
                           break;
                       case AccessControl.Create:
                           userP=up.HasCreateAccess;
                           break;
                       case AccessControl.Delete:
                           userP=up.HasDeleteAccess;
                           break;
                       case AccessControl.Execute:
                           userP=up.HasExecuteAccess;
                           break;
                       }
               }
               
               //If role is not null (User is not Administrator, administrators have ALWAYS all permissions)
               if(Role!=null)
               {

                   //and get Role permission
                   var rp2 = Role.Permissions.Where(x => x.ReferredPermissionId == permissionId).ToList();
                   if(rp2.Count()==1)
                   {
                       rp=rp2[0];
                       rolebyte =(byte)rp.AccessLevel;
                   }
                   else
                   {
                       rolebyte =(byte)pInfo[0].DefaultAccessLevel;
                   }

                   //Create a new user permission if not existant
                   if(up==null)
                   {
                       // This block is the only place that writes; with a null Role the method
                       // ends without creating an entry or changing a flag.
                       up=new UserPermission(pInfo[0]);
                       Permissions.Add(up);
                   }

                   // Writing goes through the setters. Granting Create also grants Modify and
                   // Read, and denying Read also denies Modify, Create and Delete.
                   if(permissionGranted)
                   {
                       switch(accessLevel)
                       {
                           case AccessControl.Read | AccessControl.Modify:
                               break;
                           case AccessControl.Read:
                               up.HasReadAccess=true;
                               break;
                           case AccessControl.Modify:
                               up.HasModifyAccess=true;
                               break;
                           case AccessControl.Create:
                               up.HasCreateAccess=true;
                               break;
                           case AccessControl.Delete:
                               up.HasDeleteAccess=true;
                               break;
                           case AccessControl.Execute:
                               up.HasExecuteAccess=true;
                               break;
                       }
                   }
                   else
                   {
                       switch(accessLevel)
                       {
                           case AccessControl.Read | AccessControl.Modify:
                               break;
                           case AccessControl.Read:
                               up.HasReadAccess=false;
                               break;
                           case AccessControl.Modify:
                               up.HasModifyAccess=false;
                               break;
                           case AccessControl.Create:
                               up.HasCreateAccess=false;
                               break;
                           case AccessControl.Delete:
                               up.HasDeleteAccess=false;
                               break;
                           case AccessControl.Execute:
                               up.HasExecuteAccess=false;
                               break;
                       }
                   }
               }
           }

           /// <summary>
           ///Clears the user permission for the given PermissionId with the given Permission Level
           /// </summary>
           /// <param name="permissionId"></param>
           /// <param name="accessLevel"></param>
           public virtual void ClearPermissionLevel(int permissionId,AccessControl accessLevel)
           {
               // Sets the chosen flag back to null so that GetPermissionLevel falls back to the
               // role for it. Clearing Read also nulls Modify, Create and Delete through the
               // setters, and the entry stays in the list even when all flags are null. With no
               // entry, or duplicates, nothing changes.
               var up = Permissions.Where(x => x.ReferredPermissionId == permissionId).ToList();
               if(up.Count==1)
               {
                   var up2=up[0];
                   switch(accessLevel)
                   {
                           case AccessControl.Read | AccessControl.Modify:
                               break;
                           case AccessControl.Read:
                               up2.HasReadAccess=null;
                               break;
                           case AccessControl.Modify:
                               up2.HasModifyAccess=null;
                               break;
                           case AccessControl.Create:
                               up2.HasCreateAccess=null;
                               break;
                           case AccessControl.Delete:
                               up2.HasDeleteAccess=null;
                               break;
                           case AccessControl.Execute:
                               up2.HasExecuteAccess=null;
                               break;
                   }
               }
           }

           /// <summary>
           /// Return users permission level of given "accesslevel" on given "permissionId".
           /// </summary>
           /// <param name="permissionId"></param>
           /// <param name="accessLevel"></param>
           /// <param name="fromRole"></param>
           /// <returns></returns>
           public virtual bool GetPermissionLevel(IList<PermissionInfo> availablePermissions, int permissionId, AccessControl accessLevel, out bool fromRole)
           {
               // Returns whether the user holds accessLevel on permissionId. fromRole reports
               // whether the answer came from the role side rather than from an explicit user
               // flag.
               UserPermission up=null;
               RolePermission rp=null;
               bool? userP = null;
               byte rolebyte;
               bool toret=false;
               fromRole=false;
               var pInfo = availablePermissions.Where(x => x.UniquePermissionId == permissionId).ToList();
               // A missing or duplicated id yields false, with fromRole left false.
               if(pInfo.Count!=1)
               {
                   ApplicationLogger.LogWarning("No permission found with id: "+permissionId);
                   toret=false;
               }
               else
               {
                    var userPermissions = Permissions.Where(x => x.ReferredPermissionId == permissionId).ToList();
                   if(userPermissions.Count==1)
                   {
                       up=userPermissions[0];
                       //Save value of the specified access, if it exists.

                       switch(accessLevel)
                       {
                           // For a combined request, userP stays null, so the role alone decides.
                           // For example, Read|Modify (0x03) against a role level of Read (0x01)
                           // gives 0x01, which differs from 0x03, so the result is false.
                           case AccessControl.Read | AccessControl.Modify:
                               break;
                           case AccessControl.Read:
                               userP=up.HasReadAccess;
                               break;
                           case AccessControl.Modify:
                               userP=up.HasModifyAccess;
                               break;
                           case AccessControl.Create:
                               userP=up.HasCreateAccess;
                               break;
                           case AccessControl.Delete:
                               userP=up.HasDeleteAccess;
                               break;
                           case AccessControl.Execute:
                               userP=up.HasExecuteAccess;
                               break;
                       }
                   }
                   
                   if(Role!=null)
                   {

                       //and get Role value
                       var rp2 = Role.Permissions.Where(x => x.ReferredPermissionId == permissionId).ToList();
                       if(rp2.Count==1)
                       {
                           rp=rp2[0];
                           rolebyte =(byte)rp.AccessLevel;
                       }
                       else
                       {
                           // When the role has no entry for this permission, the permission's own
                           // DefaultAccessLevel stands in for the role level.
                           rolebyte =(byte)pInfo[0].DefaultAccessLevel;
                       }

                       //Check booleanAND(role,accesslevel). This means calculation of real user permission, by extracting info form  role and only returning allowed permission level from that.
                       rolebyte &= (byte)accessLevel;

                       // Masking keeps only the requested bits, so every requested bit must be
                       // present. A role level of 0x03 asked for Modify (0x02) gives 0x02, so
                       // true; asked for Create (0x04) it gives 0, so false.
                       if(!userP.HasValue)
                       {
                           //Users permission is not set.
                           fromRole=true;
                           //Then give it to user according to his role
                           toret=rolebyte==(byte)accessLevel;
                       }
                       else
                       {
                           //User permission overrules any other level
                           toret=userP.Value;
                       }
                   }
                   else
                   {
                       //No appropriate user permission found and User does not have any role
                       toret=false;
                       // With no role, the result is false even when the user has an explicit true
                       // flag, and fromRole is reported as true.
                       fromRole = true;
                   }
               }
               return toret;

           }

           public virtual UserPermission GetPermission(PermissionInfo permissionInfo)
           {
               // Returns null when the user has no entry for the permission; otherwise it returns
               // the first matching entry.
               UserPermission toret=null;
               if(HasPermission(permissionInfo))
               {
                   // Matches on UniquePermissionId, which UserPermission stores, as
                   // SetPermissionLevel and GetPermissionLevel do.
                   toret=Permissions.First(p=>p.ReferredPermissionId==permissionInfo.UniquePermissionId);
               }
               return toret;
           }

           public virtual bool RemovePermission(PermissionInfo permissionInfo)
           {
               // Removes only the first matching entry, so a duplicate entry for the same id stays
               // behind.
               bool toret=false;
               if(HasPermission(permissionInfo))
               {
                   var up=GetPermission(permissionInfo);
                   Permissions.Remove(up);
                   toret=true;
               }
               return toret;
           }

           public virtual bool HasPermission(PermissionInfo permissionInfo)
           {
               // A null permissionInfo counts as not held.
               bool toret=false;
               if(permissionInfo!=null)
               {
                   toret=Permissions.Any(p=>p.ReferredPermissionId==permissionInfo.UniquePermissionId);
               }

               return toret;
           }

           /// <summary>
           /// Evaluates if the user handling is allowed to be changed by the ActiveUser. This is valid for modification/deleting scenarios. Creation of a new user running in supervisorContext requires other evaluation patterns.
           /// </summary>
           /// <param name="availablePermissions"></param>
           /// <param name="currentlyLoggedInUser"></param>
           /// <param name="specialPermissionIds"></param>
           /// <returns></returns>
           public virtual bool CanBeHandledByCurrentUser(IList<PermissionInfo> availablePermissions, User currentlyLoggedInUser, int[] specialPermissionIds)
           {
               // A null current user is always refused; when this user's role is a child of the
               // current user's role, the result is true without any permission check. A user
               // without a role (administrator) is no child of any role.
               bool toret = true;
               // A null current user is refused. Otherwise the outcome depends on the role
               // relation, then on whether this is the same user, then on the Modify check below.
               if(currentlyLoggedInUser!=null)
               {
                   //Not possible to handle users with role superior to activeUser.Role or system role IDs.
                   if(this.Role==null || !this.Role.IsChildOf( currentlyLoggedInUser.Role))
                   {
                       bool permissionGranted;
                       // Handling oneself is always allowed. Anyone else needs Modify on
                       // specialPermissionIds[1], so the array must hold at least two ids; the
                       // fromRole out value is ignored.
                       if(currentlyLoggedInUser.UserId==UserId ||
                        currentlyLoggedInUser.GetPermissionLevel(availablePermissions, specialPermissionIds[1], AccessControl.Modify, out permissionGranted))
                       {
                           toret=true;
                       }
                       else
                       {
                           toret=false;
                       }
                   }
               }
               else
               {
                   toret = false;
               }
               return toret;
           }
           #endregion

        #region FIELDS
           private DateTime? _lastLogin;
           private Role _role;
           private string _userName;
           private int _userId;
           private string _passwordHash;
           private string _displayName;
           private string _cardUid;
           /// <summary>
           /// The list behind Permissions; the constructor makes it non-null, and only the setter
           /// can replace it.
           /// </summary>
           private IList<UserPermission> _permissions;


        #endregion

        #region STATIC FUNCTIONS
        public static bool IsPasswordSecure(string password)
        {
            // For a null or empty password, tret is false and every later && short-circuits, so
            // password.Length is never read on null.
            bool tret = !string.IsNullOrEmpty(password);

            //We require at least 7 characters
            tret = tret && password.Length >= 7;

            //We require at least one number
            var regex = new Regex(@"\d+");
            // Each rule only needs one match. "Abcdef1" passes (7 characters, a digit, an
            // uppercase and a lowercase letter), while "abcdefg1" fails for lack of an uppercase
            // letter.
            tret = tret && regex.Matches(password).Count>0;
            
            //We require at least one uppercase
            regex = new Regex(@"[A-Z]+");
            // The letter classes are ASCII A to Z and a to z, so accented letters satisfy neither
            // the uppercase nor the lowercase rule.
            tret = tret && regex.Matches(password).Count >0;

            //We require at least one lowcase
            regex = new Regex(@"[a-z]+");
            tret = tret && regex.Matches(password).Count > 0;
            return tret;
        }
        #endregion

    }
}
