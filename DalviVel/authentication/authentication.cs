/*
 * Typed SOAP client for the authentication web service. It sends a document-literal, wrapped
 * authenticate call with five string parameters and returns the service's string reply. The
 * Begin/End pair performs the same call asynchronously in two steps.
 */
namespace DalviVel.authentication
{
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;
	using System.Web.Services.Protocols;
	using System.ComponentModel;
	using System.Web.Services;

	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="authenticationSoap", Namespace="http://www.norvonia.com/authentication/")]
	public class authentication : System.Web.Services.Protocols.SoapHttpClientProtocol
	{
		
		/// <summary>
		/// The endpoint is fixed here; callers can change Url before calling.
		/// </summary>
		public authentication() 
		{
			this.Url = "http://www.service.example/app30/authentication.asmx";
		}
		

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.norvonia.com/authentication/authenticate", RequestNamespace="http://www.norvonia.com/authentication/", ResponseNamespace="http://www.norvonia.com/authentication/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string authenticate(string userid, string password, string mobilenumber, string emailaddress, string reqXml) 
		{
			// Parameter order must match the service operation. The reply arrives as an array
			// whose first element is the string result.
			object[] results = this.Invoke("authenticate", new object[] {
																		userid, 
																		password, 
																		mobilenumber, 
																		emailaddress, 
																		reqXml});
			return ((string)(results[0]));
		}
		
		public System.IAsyncResult Beginauthenticate(string userid, string password, string mobilenumber, string emailaddress, string reqXml, System.AsyncCallback callback, object asyncState) 
		{
			return this.BeginInvoke("authenticate", new object[] {
																	 userid, 
																	 password, 
																	 mobilenumber, 
																	 emailaddress, 
																	 reqXml}, callback, asyncState);
		}
		
		/// <summary>
		/// Must receive the IAsyncResult from Beginauthenticate, and returns the same string the
		/// synchronous call would.
		/// </summary>
		public string Endauthenticate(System.IAsyncResult asyncResult) 
		{
			object[] results = this.EndInvoke(asyncResult);
			return ((string)(results[0]));
		}
	}
}
