/*
 * Reads the launch URL once through the platform API and splits it into a command and a dictionary
 * of query parameters. The command is the URI host. When parsing succeeds and a handler is
 * attached, InterAppAction is raised with both. TryCheck sets hasChecked before parsing, so later
 * calls do nothing and the hasChecked test in HandleOpenURL passes. OpenCommand and OpenParameters
 * keep the result of the last parse.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public class ApplicationStart:MonoSingleton<ApplicationStart>
{
    private bool hasChecked;
    public event Action<string, Dictionary<string, string>> InterAppAction;
    public string OpenCommand
    {
        get;
        private set;
    }

    public Dictionary<string, string> OpenParameters
    {
        get;
        private set;
    }

    public void TryCheck()
    {
        if (hasChecked) {
            return;
        }
        hasChecked = true;
        string url = GetLaunchUrl();
        if (!string.IsNullOrEmpty(url)) {
            this.HandleOpenURL(url);
        }
    }

    private string GetLaunchUrl()
    {
        return Reg.PlatformAPI.GetLaunchURLString();
    }

    private bool ParseOpenUrl(string url)
    {
        // Both results are cleared first, so a failed parse leaves null rather than the previous
        // URL's values.
        this.OpenCommand = null;
        this.OpenParameters = null;
        if (string.IsNullOrEmpty(url)) {
            return false;
        }
        Uri uri = new Uri(url);
        string cmd = uri.Host;
        if (string.IsNullOrEmpty(cmd)) {
            return false;
        }
        this.OpenCommand = cmd;
        this.OpenParameters = this.ParseQueryParameters(uri);
        return true;
    }

    private Dictionary<string, string> ParseQueryParameters(Uri uri)
    {
        if (uri == null || uri.Query.Length == 0) {
            return null;
        }
        // Pairs split on & or ;, and a key with no = maps to an empty value. Extra = signs are
        // joined back into the value, and repeated keys are comma-joined after each value is
        // unescaped. For example "?a=1&b=x%20y&a=2" gives a→"1,2" and b→"x y", and "k=v=w" gives
        // k→"v=w". Keys themselves are not unescaped.
        return uri.Query.TrimStart(new char[] { '?' })
                   .Split(new char[] { '&', ';' }, StringSplitOptions.RemoveEmptyEntries)
                   .Select((string parameter) => parameter.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries))
                   .Where(parts => parts.Length > 0)
                   .GroupBy(parts => parts[0],
                        parts => (parts.Length <= 2) ?
                            ((parts.Length <= 1) ? string.Empty : parts[1]) : string.Join("=", parts, 1, parts.Length - 1))
                   .ToDictionary(
                        grouping => grouping.Key,
                        grouping => string.Join(",", grouping.Select(Uri.UnescapeDataString))
                   );
    }

    private void HandleOpenURL(string url)
    {
        if (this.ParseOpenUrl(url) && this.hasChecked && this.InterAppAction != null) {
            this.InterAppAction(this.OpenCommand, this.OpenParameters);
        }
    }
}
