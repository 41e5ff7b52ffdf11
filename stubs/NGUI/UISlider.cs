// Stand-in for NGUI's UISlider: a progress bar the user drags; its value is the bar's.
public class UISlider : UIProgressBar
{
}
