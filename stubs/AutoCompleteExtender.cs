// Stand-in for the toolkit's AutoCompleteExtender: as the user types in the target box it posts
// {prefixText, count} as JSON to ServicePath/ServiceMethod and offers the answers through a datalist.
using System.Web.UI;

namespace AjaxControlToolkit
{
    /// <summary>
    /// Renders a datalist filled from the service method's replies to the target box's text.
    /// </summary>
    public class AutoCompleteExtender : Control
    {
        public string TargetControlID { get; set; }
        public string ServicePath { get; set; }
        public string ServiceMethod
        {
            get { return (string)ViewState["ServiceMethod"]; }
            set { ViewState["ServiceMethod"] = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            Control target = NamingContainer.FindControl(TargetControlID);
            string url = ResolveUrl(ServicePath) + "/" + ServiceMethod;
            // Requests on any non-empty input, unlike the toolkit, which by default waits for
            // three characters.
            writer.Write("<datalist id=\"" + ClientID + "\"></datalist><script type=\"text/javascript\">(function(){" +
                "var box=document.getElementById('" + target.ClientID + "'),list=document.getElementById('" + ClientID + "');" +
                "box.setAttribute('list','" + ClientID + "');box.setAttribute('autocomplete','off');" +
                "box.addEventListener('input',function(){if(!box.value)return;" +
                "var x=new XMLHttpRequest();x.open('POST','" + url + "');x.setRequestHeader('Content-Type','application/json; charset=utf-8');" +
                "x.onload=function(){if(x.status!=200)return;list.innerHTML='';(JSON.parse(x.responseText).d||[]).forEach(function(s){" +
                "var o=document.createElement('option');o.value=s;list.appendChild(o);});};" +
                "x.send(JSON.stringify({prefixText:box.value,count:10}));});})();</script>");
        }
    }
}
