/*
 * Process-wide application object: at startup it registers itself with the current-activity
 * plugin, starts App Center analytics and crash reporting, and converts stored purchases.
 * Afterwards it serves template lookups, building the template database lazily on the first
 * lookup.
 */
using Android.App;
using Android.Runtime;
using System.Collections.Generic;
using Plugin.CurrentActivity;
using RateMe.Helpers;
using System;
using System.Diagnostics;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Xamarin.Essentials;

namespace RateMe
{
    [Application(Debuggable = false)]
    public class MainApplication : Application
    {
        /// <summary>
        /// Stays true until CreateTemplateDB runs, so the two template getters build the database
        /// once per process before reading.
        /// </summary>
        public bool FirstRun { get; set; } = true;
        private DateTime currentTime = DateTime.Now;

        public MainApplication(IntPtr handle, JniHandleOwnership transfer)
          :base(handle, transfer)
        {

        }

        public DateTime CurrentTime
        {
            get => currentTime;
            set => currentTime = value;
        }

        public override void OnCreate()
        {
            base.OnCreate();

            CrossCurrentActivity.Current.Init(this);

            AppCenter.Start("APP_CENTER_APP_SECRET", typeof(Analytics), typeof(Crashes));
            Analytics.SetEnabledAsync(true);

            //convert in-app purchases if necessary
            Helpers.PurchaseFunctions.ConvertPurchasesToUpdatedPurchases();
        }
        public void CreateTemplateDB()
        {
            Helpers.TemplateDB.CreateDB();
            FirstRun = false;
        }

        public Helpers.Template GetTemplateById(int id)
        {
            // Lazy setup: the first call creates the database, and later calls go straight to the
            // read.
            if (FirstRun) CreateTemplateDB();
            return Helpers.TemplateDB.GetTemplate(id);
        }

        public List<Helpers.Template> GetAllTemplates()        
        {
            if (FirstRun) CreateTemplateDB();
            return Helpers.TemplateDB.GetAllTemplates();            
        }
    }
}
