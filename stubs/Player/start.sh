#!/usr/bin/env bash
# The engine's part of the start: a stand-in for the Unity player. The start command for a person
# at a terminal: builds the player (and the server stand-in, stubs/Server, when it is there),
# starts the server in the background on 127.0.0.1, waits for its port, runs the player in the
# foreground in a folder holding local.xml, and stops the server on exit.
#   stubs/Player/start.sh [--offline] [player options: --example, --map-editor <map> <mode> <uid>,
#                          --platform <RuntimePlatform>, --remote, --script <file>,
#                          --frames-per-second <n>, --fast ...]
# --offline starts no server: the game finds none at local.xml's address and takes its offline path.
# The port waited for is local.xml's authPort (the server stand-in's httpPort, stubs/Server/settings.json).
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
root="$(cd "$here/../.." && pwd)"
port="$(sed -n 's#.*<authPort>\([0-9]*\)</authPort>.*#\1#p' "$here/local.xml")"
offline=0
args=()
prev=
for a in "$@"; do
	# The player runs in its own folder: a script's path is taken from here.
	if [ "$prev" = "--script" ] && [ -f "$a" ]; then a="$(cd "$(dirname "$a")" && pwd)/$(basename "$a")"; fi
	if [ "$a" = "--offline" ]; then offline=1; else args+=("$a"); fi
	prev="$a"
done

command -v dotnet >/dev/null || { echo "dotnet SDK missing" >&2; exit 1; }
echo "[start] building the player..." >&2
dotnet build "$here/Player.csproj" -nologo -v:q -clp:ErrorsOnly >&2
server_project="$root/stubs/Server/Server.csproj"
if [ $offline = 0 ] && [ -f "$server_project" ]; then
	echo "[start] building the server stand-in..." >&2
	dotnet build "$server_project" -nologo -v:q -clp:ErrorsOnly >&2
fi

# The player runs in a folder of its own: local.xml, and the game's PlayerPrefs (userdata/).
run="${PLAYER_RUN_DIR:-$here/run}"
mkdir -p "$run"
cp "$here/local.xml" "$run/local.xml"

server_pid=
stop_server() {
	if [ -n "$server_pid" ] && kill -0 "$server_pid" 2>/dev/null; then
		kill "$server_pid" 2>/dev/null || true
		wait "$server_pid" 2>/dev/null || true
	fi
}
trap stop_server EXIT INT TERM

if [ $offline = 1 ]; then
	echo "[start] --offline: no server; the game will find none on 127.0.0.1:$port" >&2
elif [ -f "$server_project" ]; then
	echo "[start] starting the server stand-in on 127.0.0.1:$port (its log: $run/server.log)" >&2
	dotnet "$root/stubs/Server/bin/Debug/net10.0/Server.dll" >"$run/server.log" 2>&1 &
	server_pid=$!
	for _ in $(seq 1 100); do
		if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then break; fi
		if ! kill -0 "$server_pid" 2>/dev/null; then echo "[start] the server stand-in stopped; see $run/server.log" >&2; server_pid=; break; fi
		sleep 0.2
	done
else
	echo "[start] no server stand-in yet (stubs/Server): the game takes its offline path" >&2
fi

cd "$run"
set +e
dotnet "$here/bin/Debug/net10.0/Player.dll" "${args[@]}"
status=$?
exit $status
