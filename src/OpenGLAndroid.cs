/*
 * Exposes OpenGL-style entry points as static methods that never reach a native graphics driver.
 * Most methods open a JNI local reference frame with AndroidJNI.PushLocalFrame and close it
 * straight away with PopLocalFrame. Queries and name generators then write fixed results: zero for
 * names, parameters, lengths and locations, and "complete" for framebuffer status. A few methods
 * have empty bodies. The methods share no state, so any call order gives the same results.
 */
using System;
using OpenGL;
using UnityEngine;

/// <summary>
/// Every member is static, so callers use the class directly and it is never instantiated.
/// </summary>
public static class OpenGLAndroid
{
    /// <summary>
    /// The body is empty: no JNI frame is opened, and the pixels array is neither read nor changed.
    /// </summary>
    public static void TexSubImage2D(eTextureTarget target, int level, int xoffset, int yoffset, int width, int height, ePixelFormat format, ePixelType type, byte[] pixels)
    {
    }

    /// <summary>
    /// The body is empty, like TexSubImage2D, so no texture binding is recorded anywhere.
    /// </summary>
    public static void BindTexture(eTextureTarget target, int texture) {
    }

    /// <summary>
    /// n is ignored, and exactly one name, 0, is written however many are requested; unlike most
    /// methods here, no JNI frame is opened.
    /// </summary>
    public static void GenFramebuffers(int n, out uint framebuffers)
    {
        // glGenFramebuffers
        framebuffers = 0;
    }

    /// <summary>
    /// Follows GenFramebuffers: one out value set to 0, with no JNI frame.
    /// </summary>
    public static void GenRenderbuffers(int n, out uint renderbuffers)
    {
        // glGenRenderbuffers
        renderbuffers = 0;
    }

    public static void BindFramebuffer(eFramebufferTarget target, uint framebuffer)
    {
        // glBindFramebuffer
        AndroidJNI.PushLocalFrame(0);
        // Passing IntPtr.Zero carries no local reference out to the enclosing frame, so the
        // push/pop pair leaves the JNI reference state as it was; every matching pair below works
        // the same way.
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void BindRenderbuffer(eRenderbufferTarget target, uint renderbuffer)
    {
        // glBindRenderbuffer
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void FramebufferRenderbuffer(eFramebufferTarget target, eFramebufferSlot attachment, eRenderbufferTarget renderbuffertarget, uint renderbuffer)
    {
        // glFramebufferRenderbuffer
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void GetRenderbufferParameteriv(eRenderbufferTarget target, eRenderbufferParameterName pname, out int param)
    {
        // glGetRenderbufferParameteriv
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);

        // The out value is 0 for every pname, so a width or height query reports 0.
        param = 0;
    }

    public static eFramebufferErrorCode CheckFramebufferStatus(eFramebufferTarget target)
    {
        // glCheckFramebufferStatus
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);

        // The result is the same for any target, so a caller that stops on an incomplete
        // framebuffer never takes that branch.
        return eFramebufferErrorCode.FramebufferComplete;
    }

    public static void GenBuffers(int n, out uint buffers)
    {
        // glGenBuffers
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
        
        // n is ignored and a single 0 is written; in OpenGL, buffer name 0 means "no buffer" when
        // bound.
        buffers = 0;
    }

    public static void FramebufferTexture2D(eFramebufferTarget target, eFramebufferSlot attachment, eTextureTarget textarget, int texture, int level)
    {
        // glFramebufferTexture2D
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void GetIntegerv(eGetPName pname, out int param)
    {
        // glGetIntegerv
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);

        // The out value is 0 for every pname, so a caller reading the current framebuffer binding
        // this way gets 0.
        param = 0;
    }

    /// <summary>
    /// The ref value is left exactly as the caller passed it; the delete methods below behave the
    /// same.
    /// </summary>
    public static void DeleteFramebuffers(int n, ref uint framebuffers)
    {
        // glDeleteFramebuffers
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void DeleteRenderbuffers(int n, ref uint renderbuffers)
    {
        // glDeleteRenderbuffers
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void DeleteBuffers(int n, ref uint buffers)
    {
        // glDeleteBuffers
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }
    
    /// <summary>
    /// Neither size nor data is read, so a data array that is shorter than size raises no error
    /// here.
    /// </summary>
    public static void BufferData(eBufferTarget target, int size, float[] data, eBufferUsage usage)
    {
        // glBufferData
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void EnableVertexAttribArray(uint index)
    {
        // glEnableVertexAttribArray
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    /// <summary>
    /// ptr is only received and never dereferenced, so any offset or address value passes through.
    /// </summary>
    public static void VertexAttribPointer(uint indx, int size, eVertexAttribPointerType type, bool normalized, int stride, IntPtr ptr)
    {
        // glVertexAttribPointer
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void DrawArrays(eBeginMode mode, int first, int count)
    {
        // glDrawArrays
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void BindBuffer(eBufferTarget target, uint buffer)
    {
        // glBindBuffer
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void Clear(eClearBufferMask mask)
    {
        // glClear
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void ClearColor(float red, float green, float blue, float alpha)
    {
        // glClearColor
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static uint CreateProgram()
    {
        // glCreateProgram
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
        // Program name 0 is returned, which later calls such as AttachShader and UseProgram accept
        // without complaint.
        return 0;
    }

    public static void AttachShader(uint program, uint shader)
    {
        // glAttachShader
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void LinkProgram(uint program)
    {
        // glLinkProgram
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void UseProgram(uint program)
    {
        // glUseProgram
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static uint CreateShader(eShaderType type)
    {
        // glCreateShader
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
        // The shader name is 0 for every shader type.
        return 0;
    }

    /// <summary>
    /// str is not read, and the length passed by ref comes back unchanged.
    /// </summary>
    public static void ShaderSource(uint shader, int count, string str, ref int length)
    {
        // glShaderSource
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void CompileShader(uint shader)
    {
        // glCompileShader
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void BindAttribLocation(uint program, uint index, string name)
    {
        // glBindAttribLocation
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void GetShaderInfoLog(uint shader, int bufsize, out int length, out char[] infolog)
    {
        // glGetShaderInfoLog
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
        length = 0;
        // infolog is a zero-length array, never null, so a caller can build a string from it
        // without a null check.
        infolog = new char[0];
    }

    public static void GetShaderiv(uint shader, eShaderParameter pname, out int param)
    {
        // glGetShaderiv
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);

        // The out value is 0 for every pname, including compile status, so any caller logic on
        // that value sees 0.
        param = 0;
    }

    public static void GetProgramInfoLog(uint program, int bufsize, out int length, out char[] infolog)
    {
        // glGetProgramInfoLog
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
        length = 0;
        infolog = new char[0];
    }

    public static void GetProgramiv(uint program, eProgramParameter pname, out int param)
    {
        // glGetProgramiv
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);

        // Mirrors GetShaderiv: the out value is 0 for every pname, including link status.
        param = 0;
    }

    public static int GetUniformLocation(uint program, string name)
    {
        // glGetUniformLocation
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);

        // 0 is returned for every name; OpenGL treats 0 as a valid location, unlike -1, so a test
        // for -1 always finds the uniform.
        return 0;
    }

    public static void Uniform1i(int location, int x)
    {
        // glUniform1i
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    /// <summary>
    /// count and matrix are received but never read, so an array shorter than count * 16 floats
    /// raises no error.
    /// </summary>
    public static void UniformMatrix4fv(int location, int count, bool transpose, float[] matrix)
    {
        // glUniformMatrix4fv
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void Uniform4fv(int location, int count, float[] v)
    {
        // glUniform4fv
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void Enable(eEnableCap cap)
    {
        // glEnable
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void Disable(eEnableCap cap)
    {
        // glDisable
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void BlendFunc(eBlendingFactorSrc sfactor, eBlendingFactorDest dfactor)
    {
        // glBlendFunc
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void Uniform1f(int location, float x)
    {
        // glUniform1f
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    public static void Viewport(int x, int y, int width, int height)
    {
        // glViewport
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    /// <summary>
    /// The body is empty and opens no JNI frame.
    /// </summary>
    public static void TexEnvf(eTextureEnvTarget target, eTextureEnvParameter pname, int param)
    {
    }

    public static void ActiveTexture(eTextureUnit texture)
    {
        // glActiveTexture
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }

    /// <summary>
    /// The body is empty, as is InvalidateFramebuffer's; the attachments array is neither read nor
    /// checked against numAttachments.
    /// </summary>
    public static void DiscardFramebufferEXT(eFramebufferTarget target, int numAttachments, eFramebufferSlot[] attachments)
    {
    }

    public static void InvalidateFramebuffer(eFramebufferTarget target, int numAttachments, eFramebufferSlot[] attachments)
    {
    }

    /// <summary>
    /// The pixels buffer keeps whatever contents the caller passed in, because nothing is written
    /// into it.
    /// </summary>
    public static void ReadPixels(int x, int y, int width, int height, ePixelFormat format, ePixelType type, byte[]pixels)
    {
        // glReadPixels
        AndroidJNI.PushLocalFrame(0);
        AndroidJNI.PopLocalFrame(IntPtr.Zero);
    }
    
    /// <summary>
    /// Uses the same push/pop pair as the other methods, so the mask flags change no state.
    /// </summary>
    public static void ColorMask(bool red, bool green, bool blue, bool alpha)
	{
	    // glColorMask
	    AndroidJNI.PushLocalFrame(0);
	    AndroidJNI.PopLocalFrame(IntPtr.Zero);
	}
}
