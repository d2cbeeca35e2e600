using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs
{
    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class SoldReportFilter
    {
        private IncludeShippingAddressType includeShippingAddressField;

        private System.Xml.XmlElement[] anyField;

        [XmlElement(Order = 0)]
        public IncludeShippingAddressType includeShippingAddress
        {
            get
            {
                return includeShippingAddressField;
            }
            set
            {
                includeShippingAddressField = value;
            }
        }

        [XmlAnyElement(Order = 1)]
        public System.Xml.XmlElement[] Any
        {
            get
            {
                return anyField;
            }
            set
            {
                anyField = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class DateFilter
    {
        private System.DateTime startTimeField;

        private bool startTimeFieldSpecified;

        private System.DateTime endTimeField;

        private bool endTimeFieldSpecified;

        [XmlElement(Order = 0)]
        public System.DateTime startTime
        {
            get
            {
                return startTimeField;
            }
            set
            {
                startTimeField = value;
            }
        }

        [XmlIgnore]
        public bool startTimeSpecified
        {
            get
            {
                return startTimeFieldSpecified;
            }
            set
            {
                startTimeFieldSpecified = value;
            }
        }

        [XmlElement(Order = 1)]
        public System.DateTime endTime
        {
            get
            {
                return endTimeField;
            }
            set
            {
                endTimeField = value;
            }
        }

        [XmlIgnore]
        public bool endTimeSpecified
        {
            get
            {
                return endTimeFieldSpecified;
            }
            set
            {
                endTimeFieldSpecified = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class AuctionItemDetails
    {
        private bool includeBidCountField;

        private bool includeBidCountFieldSpecified;

        private bool includeReservePriceMetField;

        private bool includeReservePriceMetFieldSpecified;

        [XmlElement(Order = 0)]
        public bool includeBidCount
        {
            get
            {
                return includeBidCountField;
            }
            set
            {
                includeBidCountField = value;
            }
        }

        [XmlIgnore]
        public bool includeBidCountSpecified
        {
            get
            {
                return includeBidCountFieldSpecified;
            }
            set
            {
                includeBidCountFieldSpecified = value;
            }
        }

        [XmlElement(Order = 1)]
        public bool includeReservePriceMet
        {
            get
            {
                return includeReservePriceMetField;
            }
            set
            {
                includeReservePriceMetField = value;
            }
        }

        [XmlIgnore]
        public bool includeReservePriceMetSpecified
        {
            get
            {
                return includeReservePriceMetFieldSpecified;
            }
            set
            {
                includeReservePriceMetFieldSpecified = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class FixedPriceItemDetails
    {
        private bool includeVariationsField;

        private bool includeVariationsFieldSpecified;

        [XmlElement(Order = 0)]
        public bool includeVariations
        {
            get
            {
                return includeVariationsField;
            }
            set
            {
                includeVariationsField = value;
            }
        }

        [XmlIgnore]
        public bool includeVariationsSpecified
        {
            get
            {
                return includeVariationsFieldSpecified;
            }
            set
            {
                includeVariationsFieldSpecified = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class ActiveInventoryReportFilter
    {
        private IncludeListingType includeListingTypeField;

        private bool includeListingTypeFieldSpecified;

        private FixedPriceItemDetails fixedPriceItemDetailsField;

        private AuctionItemDetails auctionItemDetailsField;

        [XmlElement(Order = 0)]
        public IncludeListingType includeListingType
        {
            get
            {
                return includeListingTypeField;
            }
            set
            {
                includeListingTypeField = value;
            }
        }

        [XmlIgnore]
        public bool includeListingTypeSpecified
        {
            get
            {
                return includeListingTypeFieldSpecified;
            }
            set
            {
                includeListingTypeFieldSpecified = value;
            }
        }

        [XmlElement(Order = 1)]
        public FixedPriceItemDetails fixedPriceItemDetails
        {
            get
            {
                return fixedPriceItemDetailsField;
            }
            set
            {
                fixedPriceItemDetailsField = value;
            }
        }

        [XmlElement(Order = 2)]
        public AuctionItemDetails auctionItemDetails
        {
            get
            {
                return auctionItemDetailsField;
            }
            set
            {
                auctionItemDetailsField = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class SiteFilter
    {
        private string[] globalIdField;

        private System.Xml.XmlElement[] anyField;

        [XmlElement("globalId", DataType = "token", Order = 0)]
        public string[] globalId
        {
            get
            {
                return globalIdField;
            }
            set
            {
                globalIdField = value;
            }
        }

        [XmlAnyElement(Order = 1)]
        public System.Xml.XmlElement[] Any
        {
            get
            {
                return anyField;
            }
            set
            {
                anyField = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class GetItemJobActionType
    {
        private string actionField;

        private string jobIdField;

        [XmlElement(DataType = "token", Order = 0)]
        public string action
        {
            get
            {
                return actionField;
            }
            set
            {
                actionField = value;
            }
        }

        [XmlElement(Order = 1)]
        public string jobId
        {
            get
            {
                return jobIdField;
            }
            set
            {
                jobIdField = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class GetItemInfoReportFilter
    {
        private GetItemJobActionType jobActionField;

        private ItemEventType filterTypeField;

        private bool includeAttributesField;

        private bool includeAttributesFieldSpecified;

        private bool includeDescriptionField;

        private bool includeDescriptionFieldSpecified;

        private System.DateTime reportDateFromField;

        private bool reportDateFromFieldSpecified;

        private System.DateTime reportDateToField;

        private bool reportDateToFieldSpecified;

        private string[] timeFrameField;

        private string[] changedFieldSelectorField;

        [XmlElement(Order = 0)]
        public GetItemJobActionType jobAction
        {
            get
            {
                return jobActionField;
            }
            set
            {
                jobActionField = value;
            }
        }

        [XmlElement(Order = 1)]
        public ItemEventType filterType
        {
            get
            {
                return filterTypeField;
            }
            set
            {
                filterTypeField = value;
            }
        }

        [XmlElement(Order = 2)]
        public bool includeAttributes
        {
            get
            {
                return includeAttributesField;
            }
            set
            {
                includeAttributesField = value;
            }
        }

        [XmlIgnore]
        public bool includeAttributesSpecified
        {
            get
            {
                return includeAttributesFieldSpecified;
            }
            set
            {
                includeAttributesFieldSpecified = value;
            }
        }

        [XmlElement(Order = 3)]
        public bool includeDescription
        {
            get
            {
                return includeDescriptionField;
            }
            set
            {
                includeDescriptionField = value;
            }
        }

        [XmlIgnore]
        public bool includeDescriptionSpecified
        {
            get
            {
                return includeDescriptionFieldSpecified;
            }
            set
            {
                includeDescriptionFieldSpecified = value;
            }
        }

        [XmlElement(Order = 4)]
        public System.DateTime reportDateFrom
        {
            get
            {
                return reportDateFromField;
            }
            set
            {
                reportDateFromField = value;
            }
        }

        [XmlIgnore]
        public bool reportDateFromSpecified
        {
            get
            {
                return reportDateFromFieldSpecified;
            }
            set
            {
                reportDateFromFieldSpecified = value;
            }
        }

        [XmlElement(Order = 5)]
        public System.DateTime reportDateTo
        {
            get
            {
                return reportDateToField;
            }
            set
            {
                reportDateToField = value;
            }
        }

        [XmlIgnore]
        public bool reportDateToSpecified
        {
            get
            {
                return reportDateToFieldSpecified;
            }
            set
            {
                reportDateToFieldSpecified = value;
            }
        }

        [XmlElement("timeFrame", DataType = "token", Order = 6)]
        public string[] timeFrame
        {
            get
            {
                return timeFrameField;
            }
            set
            {
                timeFrameField = value;
            }
        }

        [XmlElement("changedFieldSelector", DataType = "token", Order = 7)]
        public string[] changedFieldSelector
        {
            get
            {
                return changedFieldSelectorField;
            }
            set
            {
                changedFieldSelectorField = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class FeeSettlementReportFilter
    {
        private System.DateTime startTimeField;

        private System.Xml.XmlElement[] anyField;

        [XmlElement(Order = 0)]
        public System.DateTime startTime
        {
            get
            {
                return startTimeField;
            }
            set
            {
                startTimeField = value;
            }
        }

        [XmlAnyElement(Order = 1)]
        public System.Xml.XmlElement[] Any
        {
            get
            {
                return anyField;
            }
            set
            {
                anyField = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class DownloadRequestFilter
    {
        private FeeSettlementReportFilter feeSettlementReportFilterField;

        private GetItemInfoReportFilter getItemInfoReportFilterField;

        private SiteFilter siteFilterField;

        private ActiveInventoryReportFilter activeInventoryReportFilterField;

        private DateFilter dateFilterField;

        private SoldReportFilter soldReportFilterField;

        private OrderReportFilter orderReportFilterField;

        [XmlElement(Order = 0)]
        public FeeSettlementReportFilter feeSettlementReportFilter
        {
            get
            {
                return feeSettlementReportFilterField;
            }
            set
            {
                feeSettlementReportFilterField = value;
            }
        }

        [XmlElement(Order = 1)]
        public GetItemInfoReportFilter getItemInfoReportFilter
        {
            get
            {
                return getItemInfoReportFilterField;
            }
            set
            {
                getItemInfoReportFilterField = value;
            }
        }

        [XmlElement(Order = 2)]
        public SiteFilter siteFilter
        {
            get
            {
                return siteFilterField;
            }
            set
            {
                siteFilterField = value;
            }
        }

        [XmlElement(Order = 3)]
        public ActiveInventoryReportFilter activeInventoryReportFilter
        {
            get
            {
                return activeInventoryReportFilterField;
            }
            set
            {
                activeInventoryReportFilterField = value;
            }
        }

        [XmlElement(Order = 4)]
        public DateFilter dateFilter
        {
            get
            {
                return dateFilterField;
            }
            set
            {
                dateFilterField = value;
            }
        }

        [XmlElement(Order = 5)]
        public SoldReportFilter soldReportFilter
        {
            get
            {
                return soldReportFilterField;
            }
            set
            {
                soldReportFilterField = value;
            }
        }

        [XmlElement(Order = 6)]
        public OrderReportFilter orderReportFilter
        {
            get
            {
                return orderReportFilterField;
            }
            set
            {
                orderReportFilterField = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class AbortRecurringJobExecutionRequest : BaseServiceRequest
    {
        private string recurringJobIdField;

        [XmlElement(Order = 0)]
        public string recurringJobId
        {
            get
            {
                return recurringJobIdField;
            }
            set
            {
                recurringJobIdField = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class SuspendRecurringJobRequest : BaseServiceRequest
    {
        private string recurringJobIdField;

        [XmlElement(Order = 0)]
        public string recurringJobId
        {
            get
            {
                return recurringJobIdField;
            }
            set
            {
                recurringJobIdField = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class ActivateRecurringJobRequest : BaseServiceRequest
    {
        private string recurringJobIdField;

        [XmlElement(Order = 0)]
        public string recurringJobId
        {
            get
            {
                return recurringJobIdField;
            }
            set
            {
                recurringJobIdField = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class GetRecurringJobExecutionHistoryRequest : BaseServiceRequest
    {
        private System.DateTime startTimeField;

        private bool startTimeFieldSpecified;

        private System.DateTime endTimeField;

        private bool endTimeFieldSpecified;

        private string recurringJobIdField;

        private JobStatus[] jobStatusField;

        [XmlElement(Order = 0)]
        public System.DateTime startTime
        {
            get
            {
                return startTimeField;
            }
            set
            {
                startTimeField = value;
            }
        }

        [XmlIgnore]
        public bool startTimeSpecified
        {
            get
            {
                return startTimeFieldSpecified;
            }
            set
            {
                startTimeFieldSpecified = value;
            }
        }

        [XmlElement(Order = 1)]
        public System.DateTime endTime
        {
            get
            {
                return endTimeField;
            }
            set
            {
                endTimeField = value;
            }
        }

        [XmlIgnore]
        public bool endTimeSpecified
        {
            get
            {
                return endTimeFieldSpecified;
            }
            set
            {
                endTimeFieldSpecified = value;
            }
        }

        [XmlElement(Order = 2)]
        public string recurringJobId
        {
            get
            {
                return recurringJobIdField;
            }
            set
            {
                recurringJobIdField = value;
            }
        }

        [XmlElement("jobStatus", Order = 3)]
        public JobStatus[] jobStatus
        {
            get
            {
                return jobStatusField;
            }
            set
            {
                jobStatusField = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class GetRecurringJobExecutionStatusRequest : BaseServiceRequest
    {
        private string recurringJobIdField;

        [XmlElement(Order = 0)]
        public string recurringJobId
        {
            get
            {
                return recurringJobIdField;
            }
            set
            {
                recurringJobIdField = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class GetRecurringJobsRequest : BaseServiceRequest
    {
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class DeleteRecurringJobRequest : BaseServiceRequest
    {
        private string recurringJobIdField;

        [XmlElement(Order = 0)]
        public string recurringJobId
        {
            get
            {
                return recurringJobIdField;
            }
            set
            {
                recurringJobIdField = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class OrderReportRecurringFilter : BaseServiceRequest
    {
        private int createTimeRangeField;

        private bool createTimeRangeFieldSpecified;

        private int modTimeRangeField;

        private bool modTimeRangeFieldSpecified;

        private ListingType listingTypeField;

        private bool listingTypeFieldSpecified;

        private int versionField;

        [XmlElement(Order = 0)]
        public int createTimeRange
        {
            get
            {
                return createTimeRangeField;
            }
            set
            {
                createTimeRangeField = value;
            }
        }

        [XmlIgnore]
        public bool createTimeRangeSpecified
        {
            get
            {
                return createTimeRangeFieldSpecified;
            }
            set
            {
                createTimeRangeFieldSpecified = value;
            }
        }

        [XmlElement(Order = 1)]
        public int modTimeRange
        {
            get
            {
                return modTimeRangeField;
            }
            set
            {
                modTimeRangeField = value;
            }
        }

        [XmlIgnore]
        public bool modTimeRangeSpecified
        {
            get
            {
                return modTimeRangeFieldSpecified;
            }
            set
            {
                modTimeRangeFieldSpecified = value;
            }
        }

        [XmlElement(Order = 2)]
        public ListingType listingType
        {
            get
            {
                return listingTypeField;
            }
            set
            {
                listingTypeField = value;
            }
        }

        [XmlIgnore]
        public bool listingTypeSpecified
        {
            get
            {
                return listingTypeFieldSpecified;
            }
            set
            {
                listingTypeFieldSpecified = value;
            }
        }

        [XmlElement(Order = 3)]
        public int version
        {
            get
            {
                return versionField;
            }
            set
            {
                versionField = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class DownloadJobRecurringFilter : BaseServiceRequest
    {
        private OrderReportRecurringFilter orderReportRecurringFilterField;

        [XmlElement(Order = 0)]
        public OrderReportRecurringFilter orderReportRecurringFilter
        {
            get
            {
                return orderReportRecurringFilterField;
            }
            set
            {
                orderReportRecurringFilterField = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class CreateRecurringJobRequest : BaseServiceRequest
    {
        private string uUIDField;

        private DownloadJobRecurringFilter downloadJobRecurringFilterField;

        private int frequencyInMinutesField;

        private bool frequencyInMinutesFieldSpecified;

        private string downloadJobTypeField;

        private MonthlyRecurrence monthlyRecurrenceField;

        private WeeklyRecurrence weeklyRecurrenceField;

        private DailyRecurrence dailyRecurrenceField;

        [XmlElement(Order = 0)]
        public string UUID
        {
            get
            {
                return uUIDField;
            }
            set
            {
                uUIDField = value;
            }
        }

        [XmlElement(Order = 1)]
        public DownloadJobRecurringFilter downloadJobRecurringFilter
        {
            get
            {
                return downloadJobRecurringFilterField;
            }
            set
            {
                downloadJobRecurringFilterField = value;
            }
        }

        [XmlElement(Order = 2)]
        public int frequencyInMinutes
        {
            get
            {
                return frequencyInMinutesField;
            }
            set
            {
                frequencyInMinutesField = value;
            }
        }

        [XmlIgnore]
        public bool frequencyInMinutesSpecified
        {
            get
            {
                return frequencyInMinutesFieldSpecified;
            }
            set
            {
                frequencyInMinutesFieldSpecified = value;
            }
        }

        [XmlElement(DataType = "token", Order = 3)]
        public string downloadJobType
        {
            get
            {
                return downloadJobTypeField;
            }
            set
            {
                downloadJobTypeField = value;
            }
        }

        [XmlElement(Order = 4)]
        public MonthlyRecurrence monthlyRecurrence
        {
            get
            {
                return monthlyRecurrenceField;
            }
            set
            {
                monthlyRecurrenceField = value;
            }
        }

        [XmlElement(Order = 5)]
        public WeeklyRecurrence weeklyRecurrence
        {
            get
            {
                return weeklyRecurrenceField;
            }
            set
            {
                weeklyRecurrenceField = value;
            }
        }

        [XmlElement(Order = 6)]
        public DailyRecurrence dailyRecurrence
        {
            get
            {
                return dailyRecurrenceField;
            }
            set
            {
                dailyRecurrenceField = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class StartDownloadJobRequest : BaseServiceRequest
    {
        private string downloadJobTypeField;

        private string uUIDField;

        private DownloadRequestFilter downloadRequestFilterField;

        private long sgfAppRecurringGUIDField;

        private bool sgfAppRecurringGUIDFieldSpecified;

        private bool recurringJobField;

        private bool recurringJobFieldSpecified;

        [XmlElement(DataType = "token", Order = 0)]
        public string downloadJobType
        {
            get
            {
                return downloadJobTypeField;
            }
            set
            {
                downloadJobTypeField = value;
            }
        }

        [XmlElement(Order = 1)]
        public string UUID
        {
            get
            {
                return uUIDField;
            }
            set
            {
                uUIDField = value;
            }
        }

        [XmlElement(Order = 2)]
        public DownloadRequestFilter downloadRequestFilter
        {
            get
            {
                return downloadRequestFilterField;
            }
            set
            {
                downloadRequestFilterField = value;
            }
        }

        [XmlElement(Order = 3)]
        public long sgfAppRecurringGUID
        {
            get
            {
                return sgfAppRecurringGUIDField;
            }
            set
            {
                sgfAppRecurringGUIDField = value;
            }
        }

        [XmlIgnore]
        public bool sgfAppRecurringGUIDSpecified
        {
            get
            {
                return sgfAppRecurringGUIDFieldSpecified;
            }
            set
            {
                sgfAppRecurringGUIDFieldSpecified = value;
            }
        }

        [XmlElement(Order = 4)]
        public bool recurringJob
        {
            get
            {
                return recurringJobField;
            }
            set
            {
                recurringJobField = value;
            }
        }

        [XmlIgnore]
        public bool recurringJobSpecified
        {
            get
            {
                return recurringJobFieldSpecified;
            }
            set
            {
                recurringJobFieldSpecified = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class GetJobStatusRequest : BaseServiceRequest
    {
        private string jobIdField;

        [XmlElement(Order = 0)]
        public string jobId
        {
            get
            {
                return jobIdField;
            }
            set
            {
                jobIdField = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class GetJobsRequest : BaseServiceRequest
    {
        private System.DateTime creationTimeFromField;

        private bool creationTimeFromFieldSpecified;

        private System.DateTime creationTimeToField;

        private bool creationTimeToFieldSpecified;

        private string[] jobTypeField;

        private JobStatus[] jobStatusField;

        [XmlElement(Order = 0)]
        public System.DateTime creationTimeFrom
        {
            get
            {
                return creationTimeFromField;
            }
            set
            {
                creationTimeFromField = value;
            }
        }

        [XmlIgnore]
        public bool creationTimeFromSpecified
        {
            get
            {
                return creationTimeFromFieldSpecified;
            }
            set
            {
                creationTimeFromFieldSpecified = value;
            }
        }

        [XmlElement(Order = 1)]
        public System.DateTime creationTimeTo
        {
            get
            {
                return creationTimeToField;
            }
            set
            {
                creationTimeToField = value;
            }
        }

        [XmlIgnore]
        public bool creationTimeToSpecified
        {
            get
            {
                return creationTimeToFieldSpecified;
            }
            set
            {
                creationTimeToFieldSpecified = value;
            }
        }

        [XmlElement("jobType", DataType = "token", Order = 2)]
        public string[] jobType
        {
            get
            {
                return jobTypeField;
            }
            set
            {
                jobTypeField = value;
            }
        }

        [XmlElement("jobStatus", Order = 3)]
        public JobStatus[] jobStatus
        {
            get
            {
                return jobStatusField;
            }
            set
            {
                jobStatusField = value;
            }
        }
    }

    [GeneratedCode("svcutil", "4.8.3928.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ebay.com/marketplace/services")]
    public class AbortJobRequest : BaseServiceRequest
    {
        private string jobIdField;

        [XmlElement(Order = 0)]
        public string jobId
        {
            get
            {
                return jobIdField;
            }
            set
            {
                jobIdField = value;
            }
        }
    }
}
