/*
 * Sends HTTP requests through a loader and hands the outcome to one success or one error callback.
 * Request builds an HttpRequest, stores both callbacks in fields, raises the will-request event,
 * starts the loader and raises the did-request event. The loader's completion or error raises
 * did-response or did-error and then calls the stored callback. Plugins subscribe to these events
 * when registered, and each service registers the logging plugin in its constructor. Because the
 * callbacks live in fields, a second Request before the first answers replaces them; callers here
 * make one service per call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DORVARA{
  #region service event protocols
  /// <summary>
  /// The four events fire before Start, right after Start returns, and on completion or failure.
  /// </summary>
  public delegate void OnServiceWillRequest(HttpService service,HttpRequest request);
  public delegate void OnServiceDidRequest(HttpService service,HttpRequest request);
  public delegate void OnServiceDidResponse(HttpService service,HttpResponse response);
  public delegate void OnServiceDidError(HttpService service,string msg,Exception ex);
  #endregion

  /// <summary>
  /// Plugins derive from this and only have to subscribe in Register; PlugId and Version are fixed
  /// at "unknown" and "1.0".
  /// </summary>
  public abstract class HttpServicePlugin:IHttpServicePlugin {
    protected HttpServicePlugin(){
    }
    public abstract void Register(HttpService service);

    public string PlugId
    {
      get { return "unknown"; }
    }

    public string Version
    {
      get { return "1.0"; }
    }
  }

  public class HttpService{
    private HttpLoader httpLoader;

    /// <summary>
    /// Callbacks of the latest Request; the completion and error handlers call whatever is stored
    /// when the loader reports.
    /// </summary>
    private Action<HttpResponse> action;

    private Action<string,Exception> errorAction;

    #region event handler
    public event OnServiceWillRequest onServiceWillRequestHandler;
    public event OnServiceDidRequest onServiceDidRequestHandler;
    public event OnServiceDidResponse onServiceDidResponseHandler;
    public event OnServiceDidError onServiceDidErrorHandler;
    #endregion

    IList<IHttpServicePlugin> plugins;

    #region getter setter
    /// <summary>
    /// Setting it before the first Request swaps in another loader; otherwise a UniWebHttpLoader is
    /// made on first use and kept.
    /// </summary>
    public HttpLoader HttpLoader{
      get{ return httpLoader;}
      set{ httpLoader = value;}
    }
    #endregion

    protected void InitDefaultPlugins(){
      if (plugins == null) {
        plugins = new List<IHttpServicePlugin> ();
      }
      // Every service logs its traffic through this plugin from construction on.
      RegisterPlugin (new HttpRequestLogPlugin());
    }

    public HttpService ()
    {
            InitDefaultPlugins ();
    }

    #region plugin functions
    public void RegisterPlugin(IHttpServicePlugin plugin){
      // The plugin is listed before Register subscribes it; its handlers then run in subscription
      // order with those added earlier.
      plugins.Add (plugin);
      plugin.Register (this);
    }
    #endregion

    #region request functions
    public void Request(string url,IDictionary paramters,
      Action<HttpResponse> action,Action<String,Exception> errorAction = null,int timeoutSeconds = 10){
      // Shorthand for a GET with no context.
      Request (url, paramters, HttpRequest.GET, null, action, errorAction,timeoutSeconds);
    }

    public void Request(string url,IDictionary paramters,string method,
      Action<HttpResponse> action, Action<String,Exception> errorAction = null,int timeoutSeconds = 10){
      Request (url, paramters, method, null, action, errorAction,timeoutSeconds);
    }

    public void Request(string url,IDictionary paramters,string method,IDictionary context,
      Action<HttpResponse> action,Action<String,Exception> errorAction = null, int timeoutSeconds = 10) {
      HttpRequest request = new HttpRequest ();
      request.Url = url;
      request.Paramters = paramters;
      request.Method = method;
      request.Context = context;
      request.TimeoutSeconds = timeoutSeconds;
      Request (request,action,errorAction);
    }

    /// <summary>
    /// The callbacks are stored before Start, so they are in place whenever the loader reports.
    /// </summary>
    public void Request(HttpRequest request,
      Action<HttpResponse> action,Action<String,Exception> errorAction = null) {
      this.action = action;
      this.errorAction = errorAction;
      if (onServiceWillRequestHandler != null) {
        onServiceWillRequestHandler (this, request);
      }
      // A loader is created once and is handed each new request; its handlers are attached once,
      // so a reused service reports each reply once.
      if (httpLoader == null) {
        //default loader
        httpLoader = new UniWebHttpLoader (request);
      }
      // The loader reads its request in Start, so the request must be assigned first.
      httpLoader.Request = request;
      //register event
      httpLoader.LoadCompleted -= OnLoadConmpleted;
      httpLoader.LoadError -= OnLoadError;
      httpLoader.LoadCompleted += OnLoadConmpleted;
      httpLoader.LoadError += OnLoadError;
      httpLoader.Start ();
      // Fires as soon as Start returns, which can be before the reply arrives.
      if (onServiceDidRequestHandler != null) {
        onServiceDidRequestHandler (this, request);
      }
    }

    private void OnLoadError (object sender, HttpLoader.LoadErrorEventArgs args)
    {
      // Subscribers such as the logging plugin see the error before the caller's errorAction does.
      if (onServiceDidErrorHandler != null) {
        onServiceDidErrorHandler (this, args.Message, args.Exception);
      }
      //notify error
      if (errorAction != null) {
        errorAction (args.Message, args.Exception);
      }
    }

    private void OnLoadConmpleted (object sender, HttpLoader.LoadCompletedEventArgs args)
    {
      if (onServiceDidResponseHandler != null) {
        onServiceDidResponseHandler (this, args.Response);
      }
      if (action != null) {
        action (args.Response);
      }
    }
    #endregion
  }

  #region service plugins
  /// <summary>
  /// Logs each request's URL and parameter names (not their values, which may hold tokens), plus
  /// the response status and body or the error. Bodies may hold user data.
  /// </summary>
  public class HttpRequestLogPlugin:HttpServicePlugin{
    public HttpRequestLogPlugin ()
    {
    }

    /// <summary>
    /// Subscribes to all four events of the given service, so registering the same plugin twice
    /// logs each line twice.
    /// </summary>
    public override void Register(HttpService service){
      service.onServiceWillRequestHandler += OnServiceWillRequest;
      service.onServiceDidRequestHandler += OnServiceDidRequest;
      service.onServiceDidResponseHandler += OnServiceDidResponse;
      service.onServiceDidErrorHandler += OnServiceDidError;
    }

    public void OnServiceWillRequest(HttpService service,HttpRequest request){
      LogUtil.Log(request.Method + " " + request.FinalUrl);
      if(request.Paramters != null){
        // Only the keys are serialized, as a JSON array, e.g. ["os_name","app_id"].
        var paramterJson = MiniJSON.Json.Serialize (new ArrayList (request.Paramters.Keys));
        LogUtil.Log("params:" + paramterJson);
      }
    }

    public void OnServiceDidRequest(HttpService service, HttpRequest request){
      LogUtil.Log("HttpLoader:" + service.HttpLoader);
    }

    public void OnServiceDidResponse(HttpService service,HttpResponse response){
      LogUtil.Log("status: " + response.StatusCode + " body:" + response.Text);
    }
    public void OnServiceDidError(HttpService service,string msg,Exception ex){
      // Only the exception is logged; msg is dropped here.
      LogUtil.LogWarning(ex);
    }
  }
  #endregion
}
