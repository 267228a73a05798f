/*
 * Base for loaders that carry out one HttpRequest and report through four events: start, error,
 * completion and progress. A subclass implements Start and calls the protected Notify methods.
 * HttpService subscribes to LoadCompleted and LoadError and sets Request before each Start. Each
 * Notify method raises its event only when it has subscribers, so notifying with none does
 * nothing.
 */
using System;

namespace DORVARA{
  public abstract class HttpLoader{
    public class StartLoadEventArgs:EventArgs{}
    public class LoadErrorEventArgs:EventArgs{
      public LoadErrorEventArgs(string message,Exception exception){
        Message = message;
        Exception = exception;
      }
      public string Message{get;set;}
      public Exception Exception{get;set;}
    }
    public class LoadCompletedEventArgs:EventArgs{
      public LoadCompletedEventArgs(HttpResponse response){
        Response = response;
      }
      public HttpResponse Response{get;set;}
    }
    public class LoadProgressEventArgs:EventArgs{
      public LoadProgressEventArgs(int totalBytes,int loadedBytes){
        TotalBytes = totalBytes;
        LoadedBytes = loadedBytes;
      }
      public int TotalBytes{get;set;}
      public int LoadedBytes{get;set;}
    }

    /// <summary>
    /// Set by the constructor or through Request; left null by the parameterless constructor until
    /// set.
    /// </summary>
    HttpRequest request;

    public abstract void Start ();

    public HttpLoader(){
    }
    public HttpLoader(HttpRequest request){
      this.request = request;
    }

    #region event register
    public event EventHandler<StartLoadEventArgs> StartLoad;
    public event EventHandler<LoadErrorEventArgs> LoadError;
    public event EventHandler<LoadCompletedEventArgs> LoadCompleted;
    public event EventHandler<LoadProgressEventArgs> LoadProgress;
    #endregion

    protected internal HttpRequest Request{
      get{ return request; }
      set{ request = value; }
    }

    protected void NotifyStartLoad(){
      if (StartLoad != null) {
        StartLoad (this, new StartLoadEventArgs ());
      }
    }

    protected void NotifyLoadCompleted(HttpResponse response){
      if (LoadCompleted != null) {
        LoadCompleted (this, new LoadCompletedEventArgs (response));
      }
    }

    protected void NotifyLoadError(string msg, Exception ex){
      if (LoadError != null) {
        LoadError (this, new LoadErrorEventArgs (msg, ex));
      }
    }

    /// <summary>
    /// Takes loaded first, while the event args take total first; the order is swapped here so
    /// TotalBytes and LoadedBytes come out right.
    /// </summary>
    protected void NotifyLoadProgress(int loaded,int total){
      if (LoadProgress != null) {
        LoadProgress (this, new LoadProgressEventArgs (total, loaded));
      }
    }
  }
}
