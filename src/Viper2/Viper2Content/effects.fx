// The saver's effect: Colored draws the stars and axis markers, Textured the galaxy quad.
float4x4 xWorld;
float4x4 xView;
float4x4 xProjection;
Texture xTexture;

sampler TextureSampler = sampler_state { texture = <xTexture>; magfilter = LINEAR; minfilter = LINEAR; mipfilter = LINEAR; AddressU = clamp; AddressV = clamp; };

struct ColoredVertexToPixel
{
    float4 Position : POSITION;
    float4 Color    : COLOR0;
};

struct TexturedVertexToPixel
{
    float4 Position          : POSITION;
    float2 TextureCoordinate : TEXCOORD0;
};

float4x4 WorldViewProjection()
{
    return mul(mul(xWorld, xView), xProjection);
}

ColoredVertexToPixel ColoredVS(float4 inPosition : POSITION, float4 inColor : COLOR0)
{
    ColoredVertexToPixel output;
    output.Position = mul(inPosition, WorldViewProjection());
    output.Color = inColor;
    return output;
}

float4 ColoredPS(ColoredVertexToPixel input) : COLOR0
{
    return input.Color;
}

TexturedVertexToPixel TexturedVS(float4 inPosition : POSITION, float2 inTextureCoordinate : TEXCOORD0)
{
    TexturedVertexToPixel output;
    output.Position = mul(inPosition, WorldViewProjection());
    output.TextureCoordinate = inTextureCoordinate;
    return output;
}

float4 TexturedPS(TexturedVertexToPixel input) : COLOR0
{
    return tex2D(TextureSampler, input.TextureCoordinate);
}

technique Colored
{
    pass Pass0
    {
        VertexShader = compile vs_1_1 ColoredVS();
        PixelShader = compile ps_1_1 ColoredPS();
    }
}

technique Textured
{
    pass Pass0
    {
        VertexShader = compile vs_1_1 TexturedVS();
        PixelShader = compile ps_2_0 TexturedPS();
    }
}
