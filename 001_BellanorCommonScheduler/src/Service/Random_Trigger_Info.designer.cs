using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;
using System;

namespace Bellanor.Common.Scheduler.Service
{
    public class RandomTriggerInfoDataContext : System.Data.Linq.DataContext
    {

        private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();

        public RandomTriggerInfoDataContext(string connection) :
                base(connection, mappingSource)
        {
        }

        public RandomTriggerInfoDataContext(System.Data.IDbConnection connection) :
                base(connection, mappingSource)
        {
        }

        public RandomTriggerInfoDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) :
                base(connection, mappingSource)
        {
        }

        public RandomTriggerInfoDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) :
                base(connection, mappingSource)
        {
        }

        public System.Data.Linq.Table<RandomJobTriggerInfo> RandomJobTriggerInfos
        {
            get
            {
                return this.GetTable<RandomJobTriggerInfo>();
            }
        }

        public System.Data.Linq.Table<ScheduleJobTriggerInfo> ScheduleJobTriggerInfos
        {
            get
            {
                return this.GetTable<ScheduleJobTriggerInfo>();
            }
        }

        public System.Data.Linq.Table<MScheduleJobList> MScheduleJobLists
        {
            get
            {
                return this.GetTable<MScheduleJobList>();
            }
        }
    }

    [global::System.Data.Linq.Mapping.TableAttribute(Name = "")]
    public class RandomJobTriggerInfo : INotifyPropertyChanging, INotifyPropertyChanged
    {

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private string _RandomJobTriggerInfoId;

        private string _ScheduleJobTriggerInfoId;

        private string _CreatedBy;

        private DateTime _CreatedDateTime;

        private System.Nullable<System.DateTime> _CompletionDateTime;

        private string _Status;

        private string _Remarks;

        private string _LastModifiedBy;

        private DateTime _LastModifiedDate;

        private EntityRef<ScheduleJobTriggerInfo> _ScheduleJobTriggerInfo;

        #region Constructors

        public RandomJobTriggerInfo()
        {
            this._ScheduleJobTriggerInfo = default(EntityRef<ScheduleJobTriggerInfo>);
        }

        #endregion

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_RandomJobTriggerInfoId", CanBeNull = false, IsPrimaryKey = true)]
        public string RandomJobTriggerInfoId
        {
            get
            {
                return this._RandomJobTriggerInfoId;
            }
            set
            {
                if ((this._RandomJobTriggerInfoId != value))
                {
                    this.SendPropertyChanging();
                    this._RandomJobTriggerInfoId = value;
                    this.SendPropertyChanged("RandomJobTriggerInfoId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ScheduleJobTriggerInfoId", CanBeNull = false)]
        public string ScheduleJobTriggerInfoId
        {
            get
            {
                return this._ScheduleJobTriggerInfoId;
            }
            set
            {
                if ((this._ScheduleJobTriggerInfoId != value))
                {
                    if (this._ScheduleJobTriggerInfo.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._ScheduleJobTriggerInfoId = value;
                    this.SendPropertyChanged("ScheduleJobTriggerInfoId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CreatedBy", CanBeNull = false)]
        public string CreatedBy
        {
            get
            {
                return this._CreatedBy;
            }
            set
            {
                if ((this._CreatedBy != value))
                {
                    this.SendPropertyChanging();
                    this._CreatedBy = value;
                    this.SendPropertyChanged("CreatedBy");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CreatedDateTime")]
        public System.DateTime CreatedDateTime
        {
            get
            {
                return this._CreatedDateTime;
            }
            set
            {
                if ((this._CreatedDateTime != value))
                {
                    this.SendPropertyChanging();
                    this._CreatedDateTime = value;
                    this.SendPropertyChanged("CreatedDateTime");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CompletionDateTime")]
        public System.Nullable<System.DateTime> CompletionDateTime
        {
            get
            {
                return this._CompletionDateTime;
            }
            set
            {
                if ((this._CompletionDateTime != value))
                {
                    this.SendPropertyChanging();
                    this._CompletionDateTime = value;
                    this.SendPropertyChanged("CompletionDateTime");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Status", CanBeNull = false)]
        public string Status
        {
            get
            {
                return this._Status;
            }
            set
            {
                if ((this._Status != value))
                {
                    this.SendPropertyChanging();
                    this._Status = value;
                    this.SendPropertyChanged("Status");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Remarks", CanBeNull = false)]
        public string Remarks
        {
            get
            {
                return this._Remarks;
            }
            set
            {
                if ((this._Remarks != value))
                {
                    this.SendPropertyChanging();
                    this._Remarks = value;
                    this.SendPropertyChanged("Remarks");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LastModifiedBy", CanBeNull = false)]
        public string LastModifiedBy
        {
            get
            {
                return this._LastModifiedBy;
            }
            set
            {
                if ((this._LastModifiedBy != value))
                {
                    this.SendPropertyChanging();
                    this._LastModifiedBy = value;
                    this.SendPropertyChanged("LastModifiedBy");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LastModifiedDate")]
        public System.DateTime LastModifiedDate
        {
            get
            {
                return this._LastModifiedDate;
            }
            set
            {
                if ((this._LastModifiedDate != value))
                {
                    this.SendPropertyChanging();
                    this._LastModifiedDate = value;
                    this.SendPropertyChanged("LastModifiedDate");
                }
            }
        }

        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "ScheduleJobTriggerInfo_RandomJobTriggerInfo", Storage = "_ScheduleJobTriggerInfo", ThisKey = "ScheduleJobTriggerInfoId", OtherKey = "ScheduleJobTriggerInfoId", IsForeignKey = true)]
        public ScheduleJobTriggerInfo ScheduleJobTriggerInfo
        {
            get
            {
                return this._ScheduleJobTriggerInfo.Entity;
            }
            set
            {
                ScheduleJobTriggerInfo previousValue = this._ScheduleJobTriggerInfo.Entity;
                if (((previousValue != value)
                            || (this._ScheduleJobTriggerInfo.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._ScheduleJobTriggerInfo.Entity = null;
                        previousValue.RandomJobTriggerInfos.Remove(this);
                    }
                    this._ScheduleJobTriggerInfo.Entity = value;
                    if ((value != null))
                    {
                        value.RandomJobTriggerInfos.Add(this);
                        this._ScheduleJobTriggerInfoId = value.ScheduleJobTriggerInfoId;
                    }
                    else
                    {
                        this._ScheduleJobTriggerInfoId = default(string);
                    }
                    this.SendPropertyChanged("ScheduleJobTriggerInfo");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
