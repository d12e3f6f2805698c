/*
 * Handles clicks, tab changes, timer ticks and DPI changes on the main form by calling other
 * FormMain methods. The menu handlers pass their work to the shared LicenseManager instance. The
 * mode and tab handlers only set the transformMode and modeIndex fields; a tab change then gets a
 * media profile and applies it.
 */
namespace DVDBurner;

using System;
using System.Windows.Forms;
using App.Burning;

partial class FormMain {
  private void OnAddFilesButtonClicked(object? sender, EventArgs e)
  {
      ShowAddFilesDialog();
  }

  private void OnRemoveButtonClicked(object? sender, EventArgs e)
  {
      RemoveSelectedTrack();
  }

  private void OnClearButtonClicked(object? sender, EventArgs e)
  {
      ClearAllTracks();
  }

  private void OnAssistantButtonClicked(object? sender, EventArgs e)
  {
      MakeDVDAssistant();
  }

  private void SetFirstMode(object? sender, EventArgs e)
  {
      // This runs on a radio button's CheckedChanged, so it fires when the button is checked and
      // also when it is unchecked.
      transformMode = AppDefaults.FirstModeValue;
  }

  private void SetSecondMode(object? sender, EventArgs e)
  {
      transformMode = AppDefaults.SecondModeValue;
  }

  private void OnTabIndexChanged(object? sender, EventArgs e)
  {
      var selectedIndex = mainTabs.SelectedIndex;
      // Tabs 0, 1 and 2 map to the same modeIndex. Any other index, such as -1 when no tab is
      // selected, falls back to 0.
      if (selectedIndex == 0)
      {
        modeIndex = 0;
      }
      else if (selectedIndex == 1)
      {
        modeIndex = 1;
      }
      else if (selectedIndex == 2)
      {
        modeIndex = 2;
      }
      else
      {
        modeIndex = 0;
      }
      ErrorCode mediaProfile = GetMediaProfile();
      ApplyMediaProfile(mediaProfile);
  }

  private void OnUiTimerTick(object? sender, EventArgs e)
  {
      // AuthorDVD runs again on every tick while uiTimer is enabled.
      AuthorDVD();
  }

  private void OnBrowseOutputClicked(object? sender, EventArgs e)
  {
      // The path box changes only when the user confirms the dialog; cancelling keeps the current
      // text.
      if(saveFileDialog.ShowDialog() == DialogResult.OK )
      {
        outputPathBox.Text = saveFileDialog.FileName;
      }
  }

  /// <summary>
  /// Sets the icon sizes again after a DPI change so they match the new scale.
  /// </summary>
  private void OnDpiChanged(object? sender, DpiChangedEventArgs e)
  {
      ApplyIconSizesForDpi();
  }

  private void OnMenuItem1Clicked(object? sender, EventArgs e)
  {
      LicenseManager.Instance().RunMenuAction1();
  }

  private void OnMenuItem2Clicked(object? sender, EventArgs e)
  {
      LicenseManager.Instance().RunMenuAction2();
  }

  private void OnMenuItem3Clicked(object? sender, EventArgs e)
  {
      LicenseManager.Instance().RunMenuAction3();
  }

  private void OnMenuItem4Clicked(object? sender, EventArgs e)
  {
      LicenseManager.Instance().RunMenuAction4();
  }
}
