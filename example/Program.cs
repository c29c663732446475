using System;
using System.Linq;
using Resto.Front.Api;

namespace Example
{
    /// <summary>
    /// Does the till's part: Example.exe TERMINAL RESTAURANT DEPARTMENT [ORDER:STATUS ...]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Without them no terminal is set, so the plugin's start fails as in a till that cannot answer.
            if (args.Length >= 3)
            {
                PluginContext.Operations.HostTerminal = new Terminal { Id = Guid.NewGuid(), Name = args[0] };
                PluginContext.Operations.HostRestaurant = new Restaurant { Name = args[1], DepartmentCode = args[2] };
            }
            using (new Plugin.EntryPoint())
            {
                foreach (var pair in args.Skip(3).Select(arg => arg.Split(':')))
                {
                    PluginContext.Notifications.OrderChanged.OnNext(new OrderChange(int.Parse(pair[0]), pair[1]));
                }
            }
        }
    }
}
