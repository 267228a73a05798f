/*
 * Carries out a request with the UniWeb Request class: GET goes to FinalUrl with the query built
 * in, and other methods send the parameters as a form. When Send completes, a transport failure or
 * timeout becomes a load error. Any other outcome, whatever its status code, becomes an
 * HttpResponse for the completion event.
 */
using HTTP;
using System.Collections;
using UnityEngine;

namespace DORVARA{
  public class UniWebHttpLoader:HttpLoader {
    Request req;
    public UniWebHttpLoader(HttpRequest request):base(request){
    }

    public override void Start ()
    {
      var url = Request.FinalUrl;
      var method = Request.Method;
      var paramters = Request.Paramters;
      var timeout = Request.TimeoutSeconds;
      // The check ignores case, so "get" also takes this branch.
      if (method.ToUpper().Equals (HttpRequest.GET)) {
        req = new Request (method, url);
      } else {
        var form = new WWWForm ();
        if (paramters != null) {
          foreach (DictionaryEntry entry in paramters) {
            form.AddField (entry.Key.ToString (), entry.Value.ToString ());
          }
        }
        // The form constructor always sends POST, whatever Method holds.
        req = new Request (url, form);
      }
      // Copies TimeoutSeconds, e.g. HttpService's default of 10.
      req.timeout = timeout;
      req.Send ((request) => {
        if(request.exception == null){
          var res = request.response;
          var response = new HttpResponse();
          response.Text = res.Text;
          response.Data = res.Bytes;
          response.Request = Request;
          response.StatusCode = res.status;
          NotifyLoadCompleted(response);
        }else{
          NotifyLoadError(request.exception.ToString(), request.exception);
        }  
      });
    }
	}
}
