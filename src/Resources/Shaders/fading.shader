// Plain unlit vertex-colour shader drawn by AutoFade over the whole screen.
Shader "Plane/No zTest" {
	SubShader {
		Pass {
			Blend SrcAlpha OneMinusSrcAlpha
			ZWrite Off
			ZTest Always
			Cull Off
			Fog { Mode Off }
			BindChannels {
				Bind "Color", color
				Bind "Vertex", vertex
			}
		}
	}
}
