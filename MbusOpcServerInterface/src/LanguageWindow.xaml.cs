/*
 * Builds a language picker: each available language becomes a checkbox in languageMenu, and the
 * current language starts checked. The Checked and Unchecked handlers work together so that
 * checking one box clears the others, and a user's attempt to clear a box is undone. On OK, the
 * text of the first checked box is sent to registered observers as LANGUAGE_SELECTED and the
 * window closes. F1 sends SHOW_HELP with a fixed help id. Observers added after these events never
 * hear them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Velnoza.Wpf.Localization;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// Interaction logic for LanguageWindow.xaml
    /// </summary>
    public partial class LanguageWindow : Window
    {
        private List<IObserver> observers = new List<IObserver>();

        private String helpid = "HM_Welcome";

        /// <summary>
        /// Flips on each Checked event; when it goes from false to true, the source box's IsChecked
        /// is assigned again.
        /// </summary>
        private bool justChecked = false;
        /// <summary>
        /// Set just before code unchecks a box, so the Unchecked handler treats that change as
        /// programmatic, leaves the box cleared and resets the flag.
        /// </summary>
        private bool uncheckedByCode = false;

        public LanguageWindow()
        {
            InitializeComponent();
            languageLoader(); 
        }
        private void notifyObservers(ApplicationModel.Actions action, object o)
        {
            foreach (IObserver obs in observers)
            {
                obs.update(action, o);
            }
        }
        /// <summary>
        /// The argument is cast to IObserver, so passing any other type throws InvalidCastException
        /// here.
        /// </summary>
        public void addObserver(object obs)
        {
            observers.Add((IObserver)obs);
        }

        private void languageLoader()
        {           
            string[] languages = ResourceLanguageHandler.AvailableLanguages.ToArray();
            foreach (string l in languages)
            {
                CheckBox cbLang = new CheckBox();
                // The handlers are attached before IsChecked is set below, so checking the current
                // language already runs language_Checked while the box is not yet in the menu.
                cbLang.Checked += new RoutedEventHandler(language_Checked);
                cbLang.Unchecked += new RoutedEventHandler(language_Unchecked);
                cbLang.Content = l;
                if (l.Equals(ResourceLanguageHandler.getCurrentLanguage()))
                    cbLang.IsChecked = true;
                languageMenu.Items.Add(cbLang);
            }
        }
        private void language_Unchecked(object sender, RoutedEventArgs e)
        {
            // An unchecking done by the user is reverted, so the chosen language stays selected
            // until another box is checked.
            if (!uncheckedByCode) 
            {
                ((CheckBox)e.OriginalSource).IsChecked = true;
            }
            else
                uncheckedByCode = false;
        }
        private void language_Checked(object sender, RoutedEventArgs e)
        {
            // Every other checked box is cleared, with uncheckedByCode raised first so that its
            // Unchecked handler does not check it again.
            for (int i = 0; i < languageMenu.Items.Count; ++i)
            {
                if (((CheckBox)languageMenu.Items.GetItemAt(i)).IsChecked.Value
                    && (CheckBox)languageMenu.Items.GetItemAt(i) != (CheckBox)e.OriginalSource)
                {
                    uncheckedByCode = true;
                    ((CheckBox)languageMenu.Items.GetItemAt(i)).IsChecked = false;
                }
            }
            if (!justChecked)
            { 
                justChecked = true;
                ((CheckBox)e.OriginalSource).IsChecked = true;
            }
            else
                justChecked = false;
        }

        private void okButtonClicked(object sender, EventArgs e)
        {

            CheckBox cbLang = new CheckBox();
            // The first checked box in menu order decides the language.
            foreach (CheckBox cb in languageMenu.Items)
            {
                if(cb.IsChecked.Value)
                {
                    cbLang = cb;
                    break;
                }
            }
            String language = cbLang.Content.ToString();
            notifyObservers(ApplicationModel.Actions.LANGUAGE_SELECTED, language);
            this.Close();
        }
        private void cancelButtonClicked(object sender, EventArgs e)
        {
            this.Close();
        }
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
                notifyObservers(ApplicationModel.Actions.SHOW_HELP, helpid);
        }
    }
}
