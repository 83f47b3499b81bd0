/*
 * Plays the player's sound effects through one AudioSource on the same object; each call swaps the
 * clip and restarts playback, which cuts off whatever was playing.
 */
using UnityEngine;

public class PlayerEfxs : MonoBehaviour
{
    [SerializeField] private AudioClip _attackAudio;
    [SerializeField] private AudioClip _HitAudio;
    [SerializeField] private AudioClip _DeadAudio;
    [SerializeField] private AudioClip _torchRecharg;
    private AudioSource _audioSource;

    void Start()
    {
        // This is the only place the source is assigned, so the Play methods fail if called before
        // Start runs.
        _audioSource = GetComponent<AudioSource>();
    }

    public void PlayAtackAudio()
    {
        _audioSource.clip = _attackAudio;
        _audioSource.Play();
    }

    public void PlayHitAudio()
    {
        _audioSource.clip = _HitAudio;
        _audioSource.Play();
    }

    public void PlayDeadAudio()
    {
        _audioSource.clip = _DeadAudio;
        _audioSource.Play();
    }

    public void PlayTorchRechargAudio()
    {
        _audioSource.clip = _torchRecharg;
        _audioSource.Play();
    }
}
