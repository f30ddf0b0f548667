/*
 * Defines a named menu callback: MenuCallbackBase stores a settable Name, and MenuCallback adds
 * nothing to it.
 */
using UnityEngine.UI;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using UnityEngine;
namespace boots
{
    public class MenuCallbackBase
    {
        
        /// <summary>
        /// Null until Name is first assigned.
        /// </summary>
        private string _Name;
        
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
    }
    
    public class MenuCallback : MenuCallbackBase
    {
    }
}
