/*
 * Makes the element blink repeatedly. Each 1400 ms cycle fades opacity from 1 to 0 over the first
 * half and back to 1 over the second half, at 16 ms per frame, and the repeat callback returning
 * true starts it again.
 */
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Triggers
{
    public class BlinkTriggerAction : TriggerAction<VisualElement>
    {
        protected override async void Invoke(VisualElement sender)
        {
            Animation blinkingAnimation = new Animation();

            var fadeOutAnimation = new Animation((d) => sender.Opacity = d, 1, 0);
            var fadeInAnimation = new Animation((d) => sender.Opacity = d, 0, 1);

            blinkingAnimation.Add(0, 0.5, fadeOutAnimation);
            blinkingAnimation.Add(0.5, 1, fadeInAnimation);

            blinkingAnimation.Commit(sender, "BlinkingVisualElement", 16, 1400, null, null, () => true);
        }
    }
}
