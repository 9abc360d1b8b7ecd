/*
 * Routes app events to listeners registered by method name. Each registration stores a method
 * name, a target object (or a Type for static methods) and a static flag. Each dispatch looks the
 * method up by reflection and invokes it with the event object. Removal only nulls list slots, and
 * dispatch compacts the list as it walks it, so handlers can add or remove listeners without
 * shifting indices under the running loop. After Dispose the dictionary is null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class AppEventDispatcher : IDisposable {
  public AppEventDispatcher(string name) {
    this.Name = name;

    // Includes NonPublic, so a handler can be a private method of the listening object.
    this.bindingFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
    this.eventListners = new Dictionary<AppEventType, List<ListenerContext>>();
  }

  public string Name { get; protected set; }

  ~AppEventDispatcher() {
    Dispose(false);
  }

  public void AddEventListener(AppEventType type, string method, object context, bool isStatic = false) {
    if (this.eventListners == null) {
      this.eventListners = new Dictionary<AppEventType, List<ListenerContext>>();
    }

    List<ListenerContext> listeners;
    if (!this.eventListners.TryGetValue(type, out listeners)) {
      this.eventListners[type] = new List<ListenerContext> {
        new ListenerContext
        {
          method = method,
          context = context,
          isStatic = isStatic,
        }
      };
      return;
    }

    // A registration with the same method, target and static flag as a live entry is ignored;
    // nulled slots are skipped, so re-adding after a removal appends a new entry.
    var exists = listeners.Exists(x => x != null && x.Equals(method, context, isStatic));
    if (!exists) {
      listeners.Add(new ListenerContext
      {
        method = method,
        context = context,
        isStatic = isStatic,
      });
    }
  }

  public void RemoveEventListener(AppEventType type, string method = null, object context = null, bool isStatic = false) {
    if (this.eventListners == null) {
      return;
    }

    List<ListenerContext> listeners;
    if (this.eventListners.TryGetValue(type, out listeners)) {
      // With a method name, only the first matching entry is nulled. With no name, every listener
      // of the type is nulled and context and isStatic are ignored.
      if (method != null) {
        var index = listeners.FindIndex(x => x != null && x.Equals(method, context, isStatic));
        if (index >= 0) {
          listeners[index] = null;
        }
      }
      else {
        var count = listeners.Count;
        for (var i = 0; i < count; i++) {
          listeners[i] = null;
        }
      }
    }
  }

  public void RemoveAllEventListeners() {
    if (this.eventListners == null) {
      return;
    }

    // Slots are nulled before the clear, so a dispatch already looping over one of these lists
    // skips them.
    foreach (var pair in this.eventListners) {
      this.RemoveEventListener(pair.Key);
    }
    this.eventListners.Clear();
  }

  public void DispatchEvent<T>(T evt) where T : AppEvent {
    AppEventType type = evt.Type;

    List<ListenerContext> listeners;
    if (this.eventListners.TryGetValue(type, out listeners)) {
      int copyIndex = 0;
      int i;
      int count;
      // count is fixed before the loop, so listeners that a handler adds during this dispatch are
      // first called on the next one.
      for (i = 0, count = listeners.Count; i < count; i++) {
        ListenerContext listener = listeners[i];
        if (listener != null) {
          // Moves each live listener down over earlier nulled slots; for example [A, null, B]
          // becomes [A, B, null], with copyIndex ending at 2.
          if (copyIndex != i) {
            listeners[copyIndex] = listener;
            listeners[i] = null;
          }

          Type t = listener.isStatic ? (listener.context as Type) : listener.context.GetType();
          MethodInfo methodInfo = t.GetMethod(listener.method, this.bindingFlags);
          methodInfo.Invoke(listener.isStatic ? null : listener.context, new object[] { evt });

          copyIndex++;

          // Checked after the handler runs. The early return skips compaction and leaves any holes
          // for a later dispatch.
          if (evt.StopsImmediatePropagation) {
            return;
          }
        }
      }

      // count is reread because handlers may have appended entries; these are moved down behind
      // the live ones and the leftover tail is trimmed.
      if (copyIndex != i) {
        count = listeners.Count;
        while (i < count) {
          listeners[copyIndex++] = listeners[i++];
        }

        listeners.RemoveRange(copyIndex, count - copyIndex);
      }
    }
  }

  public void DispatchEvent<T>(AppEventType type, T data) {
    this.DispatchEvent(new AppEvent<T>(type, data));
  }

  public void DispatchEvent(AppEventType type) {
    this.DispatchEvent(new AppEvent(type));
  }

  public void DispatchEvent<T, U>(AppEventType type, T first, U second) {
    this.DispatchEvent(new AppEvent<T, U>(type, first, second));
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The finalizer passes false, so there only the reference is dropped; listener slots are nulled
  /// only by an explicit Dispose.
  /// </summary>
  public void Dispose(bool disposing) {
    if (disposed) {
      return;
    }

    if (disposing) {
      this.RemoveAllEventListeners();
    }

    this.eventListners = null;

    disposed = true;
  }

  protected class ListenerContext {
    public string method;
    public object context;
    public bool isStatic;

    public bool Equals(string otherMethod, object otherContext, bool otherIsStatic) {
      return context == otherContext && isStatic == otherIsStatic && 0 == string.Compare(this.method, otherMethod);
    }
  }

  protected Dictionary<AppEventType, List<ListenerContext>> eventListners;
  protected readonly BindingFlags bindingFlags;
  bool disposed;
}
