/*
 * Carries one reply: the request it answers, the raw body bytes, the HTTP status code and the body
 * as text, all filled in by the loader.
 */
namespace DORVARA{
  public class HttpResponse{
    HttpRequest request;
    byte[] data;
    int statusCode;
    string text;
    #region getter setter
    public HttpRequest Request{
      get{ return request;}
      set{request=value;}
    }
    public byte[] Data{
      get{ return data;}
      set{data=value;}
    }
    public int StatusCode{
      get{ return statusCode;}
      set{statusCode=value;}
    }
    public string Text{
      get{ return text;}
      set{text=value;}
    }
    #endregion
  }
}
