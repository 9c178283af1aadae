// Stand-in for the static ObjectFactory of older StructureMap releases, which StructureMap 4.7.1
// (the only release served) no longer has. It holds only the members this back end calls and hands
// the work on to a StructureMap 4.7.1 Container, whose defaults come from the plugin-type /
// plugged-type pairs of the XML files named at Initialize:
//   <StructureMap><DefaultInstance PluginType="Type, Assembly" PluggedType="Type, Assembly" /></StructureMap>
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace StructureMap
{
    public class InitializationExpression
    {
        internal readonly List<string> ConfigurationFiles = new List<string>();

        /// <summary>
        /// When true, StructureMap.config in the program's folder is read as well.
        /// </summary>
        public bool UseDefaultStructureMapConfigFile { get; set; }

        public void AddConfigurationFromXmlFile(string fileName)
        {
            ConfigurationFiles.Add(fileName);
        }
    }

    public static class ObjectFactory
    {
        private static List<string> _configurationFiles = new List<string>();
        private static Container _container = new Container();

        public static void Initialize(Action<InitializationExpression> action)
        {
            InitializationExpression expression = new InitializationExpression();
            action(expression);
            if (expression.UseDefaultStructureMapConfigFile)
            {
                expression.ConfigurationFiles.Insert(0, "StructureMap.config");
            }
            _configurationFiles = expression.ConfigurationFiles;
            ResetDefaults();
        }

        public static T GetInstance<T>()
        {
            return _container.GetInstance<T>();
        }

        public static void Inject(Type pluginType, object instance)
        {
            _container.Inject(pluginType, instance);
        }

        /// <summary>
        /// Drops injected instances: the defaults are those of the configuration files again. A
        /// relative file name is taken from the program's folder, not the current one.
        /// </summary>
        public static void ResetDefaults()
        {
            _container = new Container(x =>
            {
                foreach (string file in _configurationFiles)
                {
                    foreach (XElement instance in XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file)).Root.Elements("DefaultInstance"))
                    {
                        x.For(Type.GetType((string)instance.Attribute("PluginType"), true))
                            .Use(Type.GetType((string)instance.Attribute("PluggedType"), true));
                    }
                }
            });
        }
    }
}
