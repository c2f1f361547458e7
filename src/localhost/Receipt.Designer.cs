namespace module81.localhost {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using System.Data;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ReceiptSoap", Namespace="http://tempuri.org/")]
    public class Receipt : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <remarks/>
        public Receipt(string url) {
            this.Url = url;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetDeclData", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetDeclData(string Decl_No, string EntRegNo, System.DateTime FTime, System.DateTime LTime, string AreaCode) {
            object[] results = this.Invoke("GetDeclData", new object[] {
                        Decl_No,
                        EntRegNo,
                        FTime,
                        LTime,
                        AreaCode});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDeclData(string Decl_No, string EntRegNo, System.DateTime FTime, System.DateTime LTime, string AreaCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDeclData", new object[] {
                        Decl_No,
                        EntRegNo,
                        FTime,
                        LTime,
                        AreaCode}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndGetDeclData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetOrinetData", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetOrinetData(string CertNo, string EntRegNo, System.DateTime FTime, System.DateTime LTime, string AreaCode) {
            object[] results = this.Invoke("GetOrinetData", new object[] {
                        CertNo,
                        EntRegNo,
                        FTime,
                        LTime,
                        AreaCode});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetOrinetData(string CertNo, string EntRegNo, System.DateTime FTime, System.DateTime LTime, string AreaCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetOrinetData", new object[] {
                        CertNo,
                        EntRegNo,
                        FTime,
                        LTime,
                        AreaCode}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndGetOrinetData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
    }
}
