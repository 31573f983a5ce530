/// <summary>
/// Button that records a rate-us analytics value, then opens the rating link.
/// </summary>
public class UIRating : UIButton
{
    /* 
     * Services 
     */

    protected override void onClick()
    {
      	INTRASERVICE.Analytics_TriggerValueAdd(ANA.PPref.RateUsOptions);
      	INTRASERVICE.Ajax_GoToRateLink();
    }
}
