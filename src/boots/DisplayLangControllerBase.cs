using System;
using System.Collections.Generic;
using System.Linq;
using boots.Data;
using uFrame.Attributes;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.Serialization;
using UnityEngine;
using UnityEngine.Events;


namespace boots
{
    /// <summary>
    /// Base controller for DisplayLang view models: each initialized model is added to the injected
    /// manager and removed when disposed.
    /// </summary>
    public class DisplayLangControllerBase : uFrame.MVVM.Controller
    {
        private IViewModelManager _DisplayLangViewModelManager;
        private DisplayLangViewModel _DisplayLang;
        
        /// <summary>
        /// The ViewModel Manager for all DisplayLang objects
        /// </summary>
		[uFrame.IOC.Inject("DisplayLang")]
        public uFrame.MVVM.IViewModelManager DisplayLangViewModelManager
        {
            get { return _DisplayLangViewModelManager; }
            set { _DisplayLangViewModelManager = value; }
        }
        
        /// <summary>
        /// The main ViewModel instance for DisplayLang
        /// </summary>
		[uFrame.IOC.Inject("DisplayLang")]
        public DisplayLangViewModel DisplayLang
        {
            get { return _DisplayLang; }
            set { _DisplayLang = value; }
        }
        
        /// <summary>
        /// A list of all DisplayLang view models currently initialized
        /// </summary>
        public IEnumerable<DisplayLangViewModel> DisplayLangViewModels
        {
            get
            {
                // Filtering by type skips any manager entries that are not DisplayLang view
                // models.
                return DisplayLangViewModelManager.OfType<DisplayLangViewModel>();
            }
        }
        
        /// <summary>
        /// Register any listeners for DisplayLang
        /// </summary>
        public override void Setup()
        {
            base.Setup();
            
        }
        
        /// <summary>
        /// This method is called each time a DisplayLang view model is initialized
        /// </summary>
        public override void Initialize(uFrame.MVVM.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The cast throws InvalidCastException if a view model of another type is passed.
            InitializeDisplayLang(((DisplayLangViewModel)(viewModel)));
        }
        
        /// <summary>
        /// This method creates a new ViewModel
        /// </summary>
        public virtual DisplayLangViewModel CreateDisplayLang()
        {
            // A fresh GUID string is passed to Create, so each call uses a distinct identifier.
            return ((DisplayLangViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        
        public override uFrame.MVVM.ViewModel CreateEmpty()
        {
            return new DisplayLangViewModel(this.EventAggregator);
        }
        
        /// <summary>
        /// This method is called each time a DisplayLang view model is initialized
        /// </summary>
        public virtual void InitializeDisplayLang(DisplayLangViewModel viewModel)
        {
            // This registration is undone in DisposingViewModel. An override that skips base
            // leaves the model out of DisplayLangViewModels.
            this.DisplayLangViewModelManager.Add(viewModel);
        }
        
        /// <summary>
        /// This method is called each time a DisplayLang view model is disposed
        /// </summary>
        public override void DisposingViewModel(uFrame.MVVM.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // The model is removed only after base disposal has run.
            this.DisplayLangViewModelManager.Remove(viewModel);
        }
    }
}
