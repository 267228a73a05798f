/*
 * Marks a field, method or property for code that reads the attribute, optionally with a method
 * name in MethodName.
 */
using System;

namespace DORVARA.Configuration.Edit {
  
  [AttributeUsage (AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Property)]
  public class ConfigAttribute: Attribute {
    public ConfigAttribute ()
    {
    }

    public ConfigAttribute (string methodName)
    {
      MethodName = methodName;
    }

    public string MethodName {
      get;
      set;
    }
  }
  
}
