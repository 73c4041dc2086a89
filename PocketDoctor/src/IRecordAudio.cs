/*
 * Contract for starting and stopping an audio recording; nothing is returned.
 */
namespace PocketDoctor
{
    public interface IRecordAudio
    {
        void StartRecordAudio();
        void StopRecordAudio();
    }
}
