/*
 * Acts as a client for a remote SOAP service over HTTP, exposing three operations, each as a
 * blocking call plus a Begin/End pair for asynchronous use. Every method puts its arguments into
 * an object array and passes it, with the operation name, to the base SoapHttpClientProtocol's
 * Invoke or BeginInvoke. The base class serializes that array as a document/literal wrapped
 * request and posts it to the Url set in the constructor. An End method must receive the
 * IAsyncResult returned by its matching Begin method.
 */
namespace DalviVel.com.norvonia.www {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ContentPushPullServicesSoap", Namespace="http://www.norvonia.com/contentpushpullservice/")]
    public class ContentPushPullServices : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Sets the default endpoint; callers may reassign Url afterwards to target another host,
        /// because the base class reads it when each request is sent.
        /// </summary>
        public ContentPushPullServices() {
            this.Url = "http://www.norvonia.com/transfervaayoodata3.0.0/contentpushpullservices.asm" +
                "x";
        }
        
        /// <summary>
        /// The action and namespaces here must match the service's contract; Wrapped style nests
        /// the parameters inside an element named after the operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.norvonia.com/contentpushpullservice/MediaConvertCallBack", RequestNamespace="http://www.norvonia.com/contentpushpullservice/", ResponseNamespace="http://www.norvonia.com/contentpushpullservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MediaConvertCallBack(string xmlResponse) {
            // The call returns nothing, but a fault from the server still surfaces here as a
            // SoapException.
            this.Invoke("MediaConvertCallBack", new object[] {
                        xmlResponse});
        }

        
        /// <summary>
        /// Returns at once; the callback runs when the exchange completes, and asyncState comes
        /// back through IAsyncResult.AsyncState.
        /// </summary>
        public System.IAsyncResult BeginMediaConvertCallBack(string xmlResponse, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("MediaConvertCallBack", new object[] {
                        xmlResponse}, callback, asyncState);
        }
        
        public void EndMediaConvertCallBack(System.IAsyncResult asyncResult) {
            // Blocks until the request finishes and rethrows any error raised during the exchange.
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Every parameter is a string, including the chunk numbers and memory size, so callers
        /// must format numbers as text themselves.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.norvonia.com/contentpushpullservice/TransferData", RequestNamespace="h" +
            "ttp://www.norvonia.com/contentpushpullservice/", ResponseNamespace="http://www.norvonia.com/contentpushpullservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string TransferData(string cellnumber, string Flag, string StreamId, string iChunkNumber, string iTotalChunk, string toTransferXml, string DeviceMemorysize, string strAcknowledge) {
            // The array order must match the parameter order of this method's signature, because
            // the base class pairs values with parameters by position.
            object[] results = this.Invoke("TransferData", new object[] {
                        cellnumber,
                        Flag,
                        StreamId,
                        iChunkNumber,
                        iTotalChunk,
                        toTransferXml,
                        DeviceMemorysize,
                        strAcknowledge});
            // The first result element holds the service's return value; an empty response element
            // gives null here.
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginTransferData(string cellnumber, string Flag, string StreamId, string iChunkNumber, string iTotalChunk, string toTransferXml, string DeviceMemorysize, string strAcknowledge, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferData", new object[] {
                        cellnumber,
                        Flag,
                        StreamId,
                        iChunkNumber,
                        iTotalChunk,
                        toTransferXml,
                        DeviceMemorysize,
                        strAcknowledge}, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult from BeginTransferData, not from another Begin method.
        /// </summary>
        public string EndTransferData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Unlike TransferData, the memory size goes out as an integer, so the service expects a
        /// numeric value here.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.norvonia.com/contentpushpullservice/NorvoniaPostBack", RequestNamespace="" +
            "http://www.norvonia.com/contentpushpullservice/", ResponseNamespace="http://www.norvonia.com/contentpushpullservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string NorvoniaPostBack(string NorvoniaPostBackXML, string cellnumber, int devicememsize) {
            object[] results = this.Invoke("NorvoniaPostBack", new object[] {
                        NorvoniaPostBackXML,
                        cellnumber,
                        devicememsize});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginNorvoniaPostBack(string NorvoniaPostBackXML, string cellnumber, int devicememsize, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("NorvoniaPostBack", new object[] {
                        NorvoniaPostBackXML,
                        cellnumber,
                        devicememsize}, callback, asyncState);
        }
        
        public string EndNorvoniaPostBack(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // The result is cast the same way as the synchronous form, so both paths yield the
            // same string.
            return ((string)(results[0]));
        }
    }
}
