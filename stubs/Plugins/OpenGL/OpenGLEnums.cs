// Stand-in for the in-house GL ES binding's enums (namespace OpenGL) that OpenGLAndroid takes as
// parameter types. The stand-in has no GL: only the member that the code names is given.
namespace OpenGL
{
    public enum eFramebufferErrorCode { FramebufferComplete = 0x8CD5 }
    public enum eTextureTarget { }
    public enum ePixelFormat { }
    public enum ePixelType { }
    public enum eFramebufferTarget { }
    public enum eRenderbufferTarget { }
    public enum eFramebufferSlot { }
    public enum eRenderbufferParameterName { }
    public enum eGetPName { }
    public enum eBufferTarget { }
    public enum eBufferUsage { }
    public enum eVertexAttribPointerType { }
    public enum eBeginMode { }
    public enum eClearBufferMask { }
    public enum eShaderType { }
    public enum eShaderParameter { }
    public enum eProgramParameter { }
    public enum eEnableCap { }
    public enum eBlendingFactorSrc { }
    public enum eBlendingFactorDest { }
    public enum eTextureEnvTarget { }
    public enum eTextureEnvParameter { }
    public enum eTextureUnit { }
}
