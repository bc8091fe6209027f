/*
 * Shows the ghost download state on two icon sets, one pre-game and one post-game, each with
 * selected and deselected images. Callers only set the status; Update applies it every frame by
 * enabling the downloading or failed icons or hiding them all. While downloading, it also pulses
 * the downloading icons' alpha. ResetColors restores the starting colours and fade direction.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShowGhostDownloadStatus : MonoBehaviour
{
    public enum DownloadStatus
    {
        DOWNLOADING,
        DOWNLOADED,
        DOWNLOADFAILED,
        HIDDEN
    }

    public Image PreGame_DownloadingIconSelected;
    public Image PreGame_DownloadingIconDeSelected;
    public Image PreGame_DownloadFailedIconSelected;
    public Image PreGame_DownloadFailedIconDeSelected;

    public Image PostGame_DownloadingIconSelected;
    public Image PostGame_DownloadingIconDeSelected;
    public Image PostGame_DownloadFailedIconSelected;
    public Image PostGame_DownloadFailedIconDeSelected;

    /// <summary>
    /// Gives the direction of the alpha pulse: true while fading down.
    /// </summary>
    bool isFadingOut = false;
    Color initialColorWhite;
    Color initialColorBlack;
    DownloadStatus downloadStatus;

    void Start()
    {
        initialColorWhite = Color.white;
        // A dark grey used for the deselected images.
        initialColorBlack = new Color( 0.125f, 0.125f, 0.125f );
        ResetColors();
    }

    public void SetDownloadStatus( DownloadStatus downloadStatus )
    {
        // Only stores the value; the icons change on the next Update.
        this.downloadStatus = downloadStatus;
    }

    void Update()
    {
        // The enabled flags are rewritten every frame, so changes made elsewhere are overwritten.
        switch ( downloadStatus )
        {
        case DownloadStatus.DOWNLOADING:
            ShowDownloadingStatus();
            UpdateDownloadingAnimation();
            break;
        case DownloadStatus.DOWNLOADED:
            ShowDownloadedStatus();
            break;
        case DownloadStatus.DOWNLOADFAILED:
            ShowDownloadFailedStatus();
            break;
        case DownloadStatus.HIDDEN:
            ShowHiddenStatus();
            break;
        }
    }

    /// <summary>
    /// Reads the alpha from the pre-game icons and writes it to both sets. It uses unscaled time at
    /// 1 unit per second, so the pulse keeps its speed while the game-over slowdown is active.
    /// Falling from 1 to below 0.3 takes about 0.7 s, and then the alpha rises again.
    /// </summary>
    void UpdateDownloadingAnimation()
    {
        Color colorWhite = PreGame_DownloadingIconSelected.color;
        Color colorBlack = PreGame_DownloadingIconDeSelected.color;

        if ( isFadingOut )
        {
            colorWhite.a -= Time.unscaledDeltaTime * 1f;
            colorBlack.a -= Time.unscaledDeltaTime * 1f;
            SetAlphaValues( colorWhite, colorBlack );
            if ( colorWhite.a < 0.30f )
            {
                isFadingOut = false;
            }
        }
        else
        {
            colorWhite.a += Time.unscaledDeltaTime * 1f;
            colorBlack.a += Time.unscaledDeltaTime * 1f;
            SetAlphaValues( colorWhite, colorBlack );
            if ( colorWhite.a > .99f )
            {
                isFadingOut = true;
            }
        }
    }

    /// <summary>
    /// Both sets always get identical colours.
    /// </summary>
    void SetAlphaValues( Color colorWhite, Color colorBlack )
    {
        PreGame_DownloadingIconSelected.color = colorWhite;
        PreGame_DownloadingIconDeSelected.color = colorBlack;

        PostGame_DownloadingIconSelected.color = colorWhite;
        PostGame_DownloadingIconDeSelected.color = colorBlack;
    }

    /// <summary>
    /// Resets both colours, including their alpha, and makes the pulse start by rising.
    /// </summary>
    public void ResetColors()
    {
        SetAlphaValues( initialColorWhite, initialColorBlack );
        isFadingOut = false;
    }

    void ShowDownloadingStatus()
    {
        PreGame_DownloadingIconSelected.enabled = true;
        PreGame_DownloadingIconDeSelected.enabled = true;

        PreGame_DownloadFailedIconSelected.enabled = false;
        PreGame_DownloadFailedIconDeSelected.enabled = false;

        PostGame_DownloadingIconSelected.enabled = true;
        PostGame_DownloadingIconDeSelected.enabled = true;

        PostGame_DownloadFailedIconSelected.enabled = false;
        PostGame_DownloadFailedIconDeSelected.enabled = false;
    }

    /// <summary>
    /// DOWNLOADED and HIDDEN both hide every icon, so they look the same.
    /// </summary>
    void ShowDownloadedStatus()
    {
        HideAll();
    }

    void ShowHiddenStatus()
    {
        HideAll();
    }

    /// <summary>
    /// Shows the failed icons and hides the downloading icons in both sets.
    /// </summary>
    void ShowDownloadFailedStatus()
    {
        PreGame_DownloadingIconSelected.enabled = false;
        PreGame_DownloadingIconDeSelected.enabled = false;

        PreGame_DownloadFailedIconSelected.enabled = true;
        PreGame_DownloadFailedIconDeSelected.enabled = true;

        PostGame_DownloadingIconSelected.enabled = false;
        PostGame_DownloadingIconDeSelected.enabled = false;

        PostGame_DownloadFailedIconSelected.enabled = true;
        PostGame_DownloadFailedIconDeSelected.enabled = true;
    }

    public void HideAll()
    {
        PreGame_DownloadingIconSelected.enabled = false;
        PreGame_DownloadingIconDeSelected.enabled = false;

        PreGame_DownloadFailedIconSelected.enabled = false;
        PreGame_DownloadFailedIconDeSelected.enabled = false;

        PostGame_DownloadingIconSelected.enabled = false;
        PostGame_DownloadingIconDeSelected.enabled = false;

        PostGame_DownloadFailedIconSelected.enabled = false;
        PostGame_DownloadFailedIconDeSelected.enabled = false;
    }
}
