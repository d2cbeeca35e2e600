namespace Valrovex.CommLib.eBay.Models.LMSFeedXMLs
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.Threading.Tasks;

    /// <summary>
    /// This service allows eBay Sellers to add, update, and remove inventory records on the eBay Web site. With License Plate Number (Lpn) support.
    /// 
    /// To upload a new feed file, use createUploadJob to initialize a new upload feed job with eBay and startUploadJob to start uploading the feed data. 
    /// createUploadJob returns a fileReference ID that must be referenced in the startUploadJob call, and the feed should be uploaded to the URL returned by startUploadJob. 
    /// If a recoverable error is encountered by createUploadJob, you can try the call again using the same fileReference ID. 
    /// 
    /// To start a file download, use startDownloadJob. The response returns the URL that contains the file to download and a fileReference ID. 
    /// The required input for startDownloadJob is the jobId and or the fileReferenceId for the specific download feed file. 
    /// For more details and the complete process on how to download a file, 
    /// see Downloading a file and finding out about errors.
    /// 
    /// The method should be called:
    /// 
    /// - (Required) After createUploadJob and startUploadJob, when starting eBay execute jobs.
    /// - getJobStatus, after initialization calls.
    /// - To download a file based on jobId or fileReferenceId.
    /// - abortJob to abort a feed process.
    /// - getJobs to access jobs under specified criteria.
    /// 
    /// createRecurringJob creates a new recurring job on the server and starts a job schedule. getRecurringJobs gets information on all recurring jobs associated with your account. deleteRecurringJob terminates a job schedule. activateRecurringJob activates a recurring job that is in a suspended state. getRecurringJobExecutionStatus gets information on the execution status of a job. getRecurringJobExecutionHistory gets more detailed information about the runtime history of a recurring job.
    /// suspendRecurringJob suspends a recurring job and prevents any existing job executions from continuing. abortRecurringJobExecution terminates the execution of a single job.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class BulkDataExchangeServicePortClient : System.ServiceModel.ClientBase<BulkDataExchangeServicePort>, BulkDataExchangeServicePort
    {
        public BulkDataExchangeServicePortClient()
        {
        }

        public BulkDataExchangeServicePortClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        public BulkDataExchangeServicePortClient(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public BulkDataExchangeServicePortClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public BulkDataExchangeServicePortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        createUploadJobResponse1 BulkDataExchangeServicePort.createUploadJob(createUploadJobRequest1 request)
        {
            return base.Channel.createUploadJob(request);
        }

        public CreateUploadJobResponse createUploadJob(CreateUploadJobRequest createUploadJobRequest)
        {
            createUploadJobRequest1 inValue = new createUploadJobRequest1();
            inValue.createUploadJobRequest = createUploadJobRequest;
            createUploadJobResponse1 retVal = ((BulkDataExchangeServicePort)(this)).createUploadJob(inValue);
            return retVal.createUploadJobResponse;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<createUploadJobResponse1> BulkDataExchangeServicePort.createUploadJobAsync(createUploadJobRequest1 request)
        {
            return base.Channel.createUploadJobAsync(request);
        }

        public System.Threading.Tasks.Task<createUploadJobResponse1> createUploadJobAsync(CreateUploadJobRequest createUploadJobRequest)
        {
            createUploadJobRequest1 inValue = new createUploadJobRequest1();
            inValue.createUploadJobRequest = createUploadJobRequest;
            return ((BulkDataExchangeServicePort)(this)).createUploadJobAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        startUploadJobResponse1 BulkDataExchangeServicePort.startUploadJob(startUploadJobRequest1 request)
        {
            return base.Channel.startUploadJob(request);
        }

        public StartUploadJobResponse startUploadJob(StartUploadJobRequest startUploadJobRequest)
        {
            startUploadJobRequest1 inValue = new startUploadJobRequest1();
            inValue.startUploadJobRequest = startUploadJobRequest;
            startUploadJobResponse1 retVal = ((BulkDataExchangeServicePort)(this)).startUploadJob(inValue);
            return retVal.startUploadJobResponse;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<startUploadJobResponse1> BulkDataExchangeServicePort.startUploadJobAsync(startUploadJobRequest1 request)
        {
            return base.Channel.startUploadJobAsync(request);
        }

        public System.Threading.Tasks.Task<startUploadJobResponse1> startUploadJobAsync(StartUploadJobRequest startUploadJobRequest)
        {
            startUploadJobRequest1 inValue = new startUploadJobRequest1();
            inValue.startUploadJobRequest = startUploadJobRequest;
            return ((BulkDataExchangeServicePort)(this)).startUploadJobAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        abortJobResponse1 BulkDataExchangeServicePort.abortJob(abortJobRequest1 request)
        {
            return base.Channel.abortJob(request);
        }

        public AbortJobResponse abortJob(AbortJobRequest abortJobRequest)
        {
            abortJobRequest1 inValue = new abortJobRequest1();
            inValue.abortJobRequest = abortJobRequest;
            abortJobResponse1 retVal = ((BulkDataExchangeServicePort)(this)).abortJob(inValue);
            return retVal.abortJobResponse;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<abortJobResponse1> BulkDataExchangeServicePort.abortJobAsync(abortJobRequest1 request)
        {
            return base.Channel.abortJobAsync(request);
        }

        public System.Threading.Tasks.Task<abortJobResponse1> abortJobAsync(AbortJobRequest abortJobRequest)
        {
            abortJobRequest1 inValue = new abortJobRequest1();
            inValue.abortJobRequest = abortJobRequest;
            return ((BulkDataExchangeServicePort)(this)).abortJobAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getJobsResponse1 BulkDataExchangeServicePort.getJobs(getJobsRequest1 request)
        {
            return base.Channel.getJobs(request);
        }

        public GetJobsResponse getJobs(GetJobsRequest getJobsRequest)
        {
            getJobsRequest1 inValue = new getJobsRequest1();
            inValue.getJobsRequest = getJobsRequest;
            getJobsResponse1 retVal = ((BulkDataExchangeServicePort)(this)).getJobs(inValue);
            return retVal.getJobsResponse;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<getJobsResponse1> BulkDataExchangeServicePort.getJobsAsync(getJobsRequest1 request)
        {
            return base.Channel.getJobsAsync(request);
        }

        public System.Threading.Tasks.Task<getJobsResponse1> getJobsAsync(GetJobsRequest getJobsRequest)
        {
            getJobsRequest1 inValue = new getJobsRequest1();
            inValue.getJobsRequest = getJobsRequest;
            return ((BulkDataExchangeServicePort)(this)).getJobsAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getJobStatusResponse1 BulkDataExchangeServicePort.getJobStatus(getJobStatusRequest1 request)
        {
            return base.Channel.getJobStatus(request);
        }

        public GetJobStatusResponse getJobStatus(GetJobStatusRequest getJobStatusRequest)
        {
            getJobStatusRequest1 inValue = new getJobStatusRequest1();
            inValue.getJobStatusRequest = getJobStatusRequest;
            getJobStatusResponse1 retVal = ((BulkDataExchangeServicePort)(this)).getJobStatus(inValue);
            return retVal.getJobStatusResponse;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<getJobStatusResponse1> BulkDataExchangeServicePort.getJobStatusAsync(getJobStatusRequest1 request)
        {
            return base.Channel.getJobStatusAsync(request);
        }

        public System.Threading.Tasks.Task<getJobStatusResponse1> getJobStatusAsync(GetJobStatusRequest getJobStatusRequest)
        {
            getJobStatusRequest1 inValue = new getJobStatusRequest1();
            inValue.getJobStatusRequest = getJobStatusRequest;
            return ((BulkDataExchangeServicePort)(this)).getJobStatusAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        startDownloadJobResponse1 BulkDataExchangeServicePort.startDownloadJob(startDownloadJobRequest1 request)
        {
            return base.Channel.startDownloadJob(request);
        }

        public StartDownloadJobResponse startDownloadJob(StartDownloadJobRequest startDownloadJobRequest)
        {
            startDownloadJobRequest1 inValue = new startDownloadJobRequest1();
            inValue.startDownloadJobRequest = startDownloadJobRequest;
            startDownloadJobResponse1 retVal = ((BulkDataExchangeServicePort)(this)).startDownloadJob(inValue);
            return retVal.startDownloadJobResponse;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<startDownloadJobResponse1> BulkDataExchangeServicePort.startDownloadJobAsync(startDownloadJobRequest1 request)
        {
            return base.Channel.startDownloadJobAsync(request);
        }

        public System.Threading.Tasks.Task<startDownloadJobResponse1> startDownloadJobAsync(StartDownloadJobRequest startDownloadJobRequest)
        {
            startDownloadJobRequest1 inValue = new startDownloadJobRequest1();
            inValue.startDownloadJobRequest = startDownloadJobRequest;
            return ((BulkDataExchangeServicePort)(this)).startDownloadJobAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        createRecurringJobResponse1 BulkDataExchangeServicePort.createRecurringJob(createRecurringJobRequest1 request)
        {
            return base.Channel.createRecurringJob(request);
        }

        public CreateRecurringJobResponse createRecurringJob(CreateRecurringJobRequest createRecurringJobRequest)
        {
            createRecurringJobRequest1 inValue = new createRecurringJobRequest1();
            inValue.createRecurringJobRequest = createRecurringJobRequest;
            createRecurringJobResponse1 retVal = ((BulkDataExchangeServicePort)(this)).createRecurringJob(inValue);
            return retVal.createRecurringJobResponse;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<createRecurringJobResponse1> BulkDataExchangeServicePort.createRecurringJobAsync(createRecurringJobRequest1 request)
        {
            return base.Channel.createRecurringJobAsync(request);
        }

        public System.Threading.Tasks.Task<createRecurringJobResponse1> createRecurringJobAsync(CreateRecurringJobRequest createRecurringJobRequest)
        {
            createRecurringJobRequest1 inValue = new createRecurringJobRequest1();
            inValue.createRecurringJobRequest = createRecurringJobRequest;
            return ((BulkDataExchangeServicePort)(this)).createRecurringJobAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        deleteRecurringJobResponse1 BulkDataExchangeServicePort.deleteRecurringJob(deleteRecurringJobRequest1 request)
        {
            return base.Channel.deleteRecurringJob(request);
        }

        public DeleteRecurringJobResponse deleteRecurringJob(DeleteRecurringJobRequest deleteRecurringJobRequest)
        {
            deleteRecurringJobRequest1 inValue = new deleteRecurringJobRequest1();
            inValue.deleteRecurringJobRequest = deleteRecurringJobRequest;
            deleteRecurringJobResponse1 retVal = ((BulkDataExchangeServicePort)(this)).deleteRecurringJob(inValue);
            return retVal.deleteRecurringJobResponse;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<deleteRecurringJobResponse1> BulkDataExchangeServicePort.deleteRecurringJobAsync(deleteRecurringJobRequest1 request)
        {
            return base.Channel.deleteRecurringJobAsync(request);
        }

        public System.Threading.Tasks.Task<deleteRecurringJobResponse1> deleteRecurringJobAsync(DeleteRecurringJobRequest deleteRecurringJobRequest)
        {
            deleteRecurringJobRequest1 inValue = new deleteRecurringJobRequest1();
            inValue.deleteRecurringJobRequest = deleteRecurringJobRequest;
            return ((BulkDataExchangeServicePort)(this)).deleteRecurringJobAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getRecurringJobsResponse1 BulkDataExchangeServicePort.getRecurringJobs(getRecurringJobsRequest1 request)
        {
            return base.Channel.getRecurringJobs(request);
        }

        public GetRecurringJobsResponse getRecurringJobs(GetRecurringJobsRequest getRecurringJobsRequest)
        {
            getRecurringJobsRequest1 inValue = new getRecurringJobsRequest1();
            inValue.getRecurringJobsRequest = getRecurringJobsRequest;
            getRecurringJobsResponse1 retVal = ((BulkDataExchangeServicePort)(this)).getRecurringJobs(inValue);
            return retVal.getRecurringJobsResponse;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<getRecurringJobsResponse1> BulkDataExchangeServicePort.getRecurringJobsAsync(getRecurringJobsRequest1 request)
        {
            return base.Channel.getRecurringJobsAsync(request);
        }

        public System.Threading.Tasks.Task<getRecurringJobsResponse1> getRecurringJobsAsync(GetRecurringJobsRequest getRecurringJobsRequest)
        {
            getRecurringJobsRequest1 inValue = new getRecurringJobsRequest1();
            inValue.getRecurringJobsRequest = getRecurringJobsRequest;
            return ((BulkDataExchangeServicePort)(this)).getRecurringJobsAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getRecurringJobExecutionStatusResponse1 BulkDataExchangeServicePort.getRecurringJobExecutionStatus(getRecurringJobExecutionStatusRequest1 request)
        {
            return base.Channel.getRecurringJobExecutionStatus(request);
        }

        public GetRecurringJobExecutionStatusResponse getRecurringJobExecutionStatus(GetRecurringJobExecutionStatusRequest getRecurringJobExecutionStatusRequest)
        {
            getRecurringJobExecutionStatusRequest1 inValue = new getRecurringJobExecutionStatusRequest1();
            inValue.getRecurringJobExecutionStatusRequest = getRecurringJobExecutionStatusRequest;
            getRecurringJobExecutionStatusResponse1 retVal = ((BulkDataExchangeServicePort)(this)).getRecurringJobExecutionStatus(inValue);
            return retVal.getRecurringJobExecutionStatusResponse;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<getRecurringJobExecutionStatusResponse1> BulkDataExchangeServicePort.getRecurringJobExecutionStatusAsync(getRecurringJobExecutionStatusRequest1 request)
        {
            return base.Channel.getRecurringJobExecutionStatusAsync(request);
        }

        public System.Threading.Tasks.Task<getRecurringJobExecutionStatusResponse1> getRecurringJobExecutionStatusAsync(GetRecurringJobExecutionStatusRequest getRecurringJobExecutionStatusRequest)
        {
            getRecurringJobExecutionStatusRequest1 inValue = new getRecurringJobExecutionStatusRequest1();
            inValue.getRecurringJobExecutionStatusRequest = getRecurringJobExecutionStatusRequest;
            return ((BulkDataExchangeServicePort)(this)).getRecurringJobExecutionStatusAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getRecurringJobExecutionHistoryResponse1 BulkDataExchangeServicePort.getRecurringJobExecutionHistory(getRecurringJobExecutionHistoryRequest1 request)
        {
            return base.Channel.getRecurringJobExecutionHistory(request);
        }

        public GetRecurringJobExecutionHistoryResponse getRecurringJobExecutionHistory(GetRecurringJobExecutionHistoryRequest getRecurringJobExecutionHistoryRequest)
        {
            getRecurringJobExecutionHistoryRequest1 inValue = new getRecurringJobExecutionHistoryRequest1();
            inValue.getRecurringJobExecutionHistoryRequest = getRecurringJobExecutionHistoryRequest;
            getRecurringJobExecutionHistoryResponse1 retVal = ((BulkDataExchangeServicePort)(this)).getRecurringJobExecutionHistory(inValue);
            return retVal.getRecurringJobExecutionHistoryResponse;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<getRecurringJobExecutionHistoryResponse1> BulkDataExchangeServicePort.getRecurringJobExecutionHistoryAsync(getRecurringJobExecutionHistoryRequest1 request)
        {
            return base.Channel.getRecurringJobExecutionHistoryAsync(request);
        }

        public System.Threading.Tasks.Task<getRecurringJobExecutionHistoryResponse1> getRecurringJobExecutionHistoryAsync(GetRecurringJobExecutionHistoryRequest getRecurringJobExecutionHistoryRequest)
        {
            getRecurringJobExecutionHistoryRequest1 inValue = new getRecurringJobExecutionHistoryRequest1();
            inValue.getRecurringJobExecutionHistoryRequest = getRecurringJobExecutionHistoryRequest;
            return ((BulkDataExchangeServicePort)(this)).getRecurringJobExecutionHistoryAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        activateRecurringJobResponse1 BulkDataExchangeServicePort.activateRecurringJob(activateRecurringJobRequest1 request)
        {
            return base.Channel.activateRecurringJob(request);
        }

        public ActivateRecurringJobResponse activateRecurringJob(ActivateRecurringJobRequest activateRecurringJobRequest)
        {
            activateRecurringJobRequest1 inValue = new activateRecurringJobRequest1();
            inValue.activateRecurringJobRequest = activateRecurringJobRequest;
            activateRecurringJobResponse1 retVal = ((BulkDataExchangeServicePort)(this)).activateRecurringJob(inValue);
            return retVal.activateRecurringJobResponse;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<activateRecurringJobResponse1> BulkDataExchangeServicePort.activateRecurringJobAsync(activateRecurringJobRequest1 request)
        {
            return base.Channel.activateRecurringJobAsync(request);
        }

        public System.Threading.Tasks.Task<activateRecurringJobResponse1> activateRecurringJobAsync(ActivateRecurringJobRequest activateRecurringJobRequest)
        {
            activateRecurringJobRequest1 inValue = new activateRecurringJobRequest1();
            inValue.activateRecurringJobRequest = activateRecurringJobRequest;
            return ((BulkDataExchangeServicePort)(this)).activateRecurringJobAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        suspendRecurringJobResponse1 BulkDataExchangeServicePort.suspendRecurringJob(suspendRecurringJobRequest1 request)
        {
            return base.Channel.suspendRecurringJob(request);
        }

        public SuspendRecurringJobResponse suspendRecurringJob(SuspendRecurringJobRequest suspendRecurringJobRequest)
        {
            suspendRecurringJobRequest1 inValue = new suspendRecurringJobRequest1();
            inValue.suspendRecurringJobRequest = suspendRecurringJobRequest;
            suspendRecurringJobResponse1 retVal = ((BulkDataExchangeServicePort)(this)).suspendRecurringJob(inValue);
            return retVal.suspendRecurringJobResponse;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<suspendRecurringJobResponse1> BulkDataExchangeServicePort.suspendRecurringJobAsync(suspendRecurringJobRequest1 request)
        {
            return base.Channel.suspendRecurringJobAsync(request);
        }

        public System.Threading.Tasks.Task<suspendRecurringJobResponse1> suspendRecurringJobAsync(SuspendRecurringJobRequest suspendRecurringJobRequest)
        {
            suspendRecurringJobRequest1 inValue = new suspendRecurringJobRequest1();
            inValue.suspendRecurringJobRequest = suspendRecurringJobRequest;
            return ((BulkDataExchangeServicePort)(this)).suspendRecurringJobAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        abortRecurringJobExecutionResponse1 BulkDataExchangeServicePort.abortRecurringJobExecution(abortRecurringJobExecutionRequest1 request)
        {
            return base.Channel.abortRecurringJobExecution(request);
        }

        public AbortRecurringJobExecutionResponse abortRecurringJobExecution(AbortRecurringJobExecutionRequest abortRecurringJobExecutionRequest)
        {
            abortRecurringJobExecutionRequest1 inValue = new abortRecurringJobExecutionRequest1();
            inValue.abortRecurringJobExecutionRequest = abortRecurringJobExecutionRequest;
            abortRecurringJobExecutionResponse1 retVal = ((BulkDataExchangeServicePort)(this)).abortRecurringJobExecution(inValue);
            return retVal.abortRecurringJobExecutionResponse;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<abortRecurringJobExecutionResponse1> BulkDataExchangeServicePort.abortRecurringJobExecutionAsync(abortRecurringJobExecutionRequest1 request)
        {
            return base.Channel.abortRecurringJobExecutionAsync(request);
        }

        public System.Threading.Tasks.Task<abortRecurringJobExecutionResponse1> abortRecurringJobExecutionAsync(AbortRecurringJobExecutionRequest abortRecurringJobExecutionRequest)
        {
            abortRecurringJobExecutionRequest1 inValue = new abortRecurringJobExecutionRequest1();
            inValue.abortRecurringJobExecutionRequest = abortRecurringJobExecutionRequest;
            return ((BulkDataExchangeServicePort)(this)).abortRecurringJobExecutionAsync(inValue);
        }
    }
}
