/// <summary>
/// Events passed to dispatcher listeners: the base holds the event type and a one-way stop flag
/// that the dispatcher checks after each handler returns, and the generic subclasses add either one
/// payload or two values.
/// </summary>
public class AppEvent {
  public AppEvent(AppEventType type) {
    this.Type = type;
  }

  public AppEventType Type { get; protected set; }

  public bool StopsImmediatePropagation { get; private set; }

  public void StopImmediatePropagation() {
    this.StopsImmediatePropagation = true;
  }
}

public class AppEvent<T> : AppEvent {
  public AppEvent(AppEventType type, T data = default(T)) : base(type) {
    this.Data = data;
  }

  public T Data { get; protected set; }
}

public class AppEvent<T, U> : AppEvent {
  public AppEvent(AppEventType type, T first, U second) : base(type) {
    this.First = first;
    this.Second = second;
  }

  public T First { get; protected set; }

  public U Second { get; protected set; }
}
