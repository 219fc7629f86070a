/*
 * A screen (frame) of the UI: a catalogue item whose prefab is the frame.
 */
public class UIFrameInfo : Asset
{
}
