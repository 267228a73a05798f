namespace DORVARA{
  /// <summary>
  /// A plugin of HttpService: Register hooks it into the service's request events.
  /// </summary>
  public interface IHttpServicePlugin {
    void Register(HttpService service);

    string PlugId { get; }

    string Version { get; }
  }
}
