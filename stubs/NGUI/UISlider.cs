// Stand-in for NGUI's UISlider: a progress bar the user drags (its value is all the app uses).
public class UISlider : UIProgressBar
{
}
