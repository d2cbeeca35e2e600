#pragma warning disable 1591

namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs {
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    using System.Threading.Tasks;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.ebay.com/marketplace/services", ConfigurationName="BulkDataExchangeServicePort")]
    public interface BulkDataExchangeServicePort {
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:createUploadJob", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceRequest))]
        createUploadJobResponse1 createUploadJob(createUploadJobRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:createUploadJob", ReplyAction="*")]
        System.Threading.Tasks.Task<createUploadJobResponse1> createUploadJobAsync(createUploadJobRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:startUploadJob", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceRequest))]
        startUploadJobResponse1 startUploadJob(startUploadJobRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:startUploadJob", ReplyAction="*")]
        System.Threading.Tasks.Task<startUploadJobResponse1> startUploadJobAsync(startUploadJobRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:abortJob", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceRequest))]
        abortJobResponse1 abortJob(abortJobRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:abortJob", ReplyAction="*")]
        System.Threading.Tasks.Task<abortJobResponse1> abortJobAsync(abortJobRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:getJobs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceRequest))]
        getJobsResponse1 getJobs(getJobsRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:getJobs", ReplyAction="*")]
        System.Threading.Tasks.Task<getJobsResponse1> getJobsAsync(getJobsRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:getJobStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceRequest))]
        getJobStatusResponse1 getJobStatus(getJobStatusRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:getJobStatus", ReplyAction="*")]
        System.Threading.Tasks.Task<getJobStatusResponse1> getJobStatusAsync(getJobStatusRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:startDownloadJob", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceRequest))]
        startDownloadJobResponse1 startDownloadJob(startDownloadJobRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:startDownloadJob", ReplyAction="*")]
        System.Threading.Tasks.Task<startDownloadJobResponse1> startDownloadJobAsync(startDownloadJobRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:createRecurringJob", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceRequest))]
        createRecurringJobResponse1 createRecurringJob(createRecurringJobRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:createRecurringJob", ReplyAction="*")]
        System.Threading.Tasks.Task<createRecurringJobResponse1> createRecurringJobAsync(createRecurringJobRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:deleteRecurringJob", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceRequest))]
        deleteRecurringJobResponse1 deleteRecurringJob(deleteRecurringJobRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:deleteRecurringJob", ReplyAction="*")]
        System.Threading.Tasks.Task<deleteRecurringJobResponse1> deleteRecurringJobAsync(deleteRecurringJobRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:getRecurringJobs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceRequest))]
        getRecurringJobsResponse1 getRecurringJobs(getRecurringJobsRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:getRecurringJobs", ReplyAction="*")]
        System.Threading.Tasks.Task<getRecurringJobsResponse1> getRecurringJobsAsync(getRecurringJobsRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:getRecurringJobExecutionStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceRequest))]
        getRecurringJobExecutionStatusResponse1 getRecurringJobExecutionStatus(getRecurringJobExecutionStatusRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:getRecurringJobExecutionStatus", ReplyAction="*")]
        System.Threading.Tasks.Task<getRecurringJobExecutionStatusResponse1> getRecurringJobExecutionStatusAsync(getRecurringJobExecutionStatusRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:getRecurringJobExecutionHistory", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceRequest))]
        getRecurringJobExecutionHistoryResponse1 getRecurringJobExecutionHistory(getRecurringJobExecutionHistoryRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:getRecurringJobExecutionHistory", ReplyAction="*")]
        System.Threading.Tasks.Task<getRecurringJobExecutionHistoryResponse1> getRecurringJobExecutionHistoryAsync(getRecurringJobExecutionHistoryRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:activateRecurringJob", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceRequest))]
        activateRecurringJobResponse1 activateRecurringJob(activateRecurringJobRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:activateRecurringJob", ReplyAction="*")]
        System.Threading.Tasks.Task<activateRecurringJobResponse1> activateRecurringJobAsync(activateRecurringJobRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:suspendRecurringJob", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceRequest))]
        suspendRecurringJobResponse1 suspendRecurringJob(suspendRecurringJobRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:suspendRecurringJob", ReplyAction="*")]
        System.Threading.Tasks.Task<suspendRecurringJobResponse1> suspendRecurringJobAsync(suspendRecurringJobRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:abortRecurringJobExecution", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseServiceRequest))]
        abortRecurringJobExecutionResponse1 abortRecurringJobExecution(abortRecurringJobExecutionRequest1 request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="urn:abortRecurringJobExecution", ReplyAction="*")]
        System.Threading.Tasks.Task<abortRecurringJobExecutionResponse1> abortRecurringJobExecutionAsync(abortRecurringJobExecutionRequest1 request);
    }
}

#pragma warning restore 1591
