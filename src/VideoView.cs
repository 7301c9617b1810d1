/*
 * Plays a video when its view loads, taking the VideoResource from the load parameters under
 * VIDEO_RESOURCE_KEY and otherwise using the serialized field.
 */
using System.Collections.Generic;
using TelraTia.VideoResources;
using UnityEngine;
using UnityEngine.Video;

public class VideoView : View
{
    // *************************************************************************************************
    // Keys
    public const string VIDEO_RESOURCE_KEY                      = "VIDEO_RESOURCE";

    // *************************************************************************************************
    // SERIALIZED FIELDS
    // *************************************************************************************************
    [SerializeField] protected VideoResource                    m_VideoResource;

	// *************************************************************************************************
    // OVERRIDES

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        // Base
        base.OnViewLoaded(parameters);
        
        // Parameters
        if (parameters.ContainsKey(VIDEO_RESOURCE_KEY)) m_VideoResource = parameters[VIDEO_RESOURCE_KEY] as VideoResource;
        
        // Play
        Play(m_VideoResource);
    }

    // *************************************************************************************************
    // PARENT METHODS

    protected virtual void Play(VideoResource resource)
    {
        // Reached when neither the parameters nor the inspector supplied a resource, or when the
        // parameter value was not a VideoResource, since the as cast then stores null over the
        // field.
        if (resource == null)
        {
            // Passing gameObject lets the console select this object when the error is clicked.
            Debug.LogError("VideoResource is null.", gameObject);
            return;
        }

        NativeMoviePlayer.Play(resource, null);
    }
}
